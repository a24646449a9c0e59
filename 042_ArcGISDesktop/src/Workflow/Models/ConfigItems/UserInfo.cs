namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    /// <summary>
    /// Information about a user in the system with first and last name, among other properties.
    /// </summary>
    public class UserInfo
    {
        internal UserInfo()
        { }

        /// <summary>
        /// Name uniquely identifying the user (matching the user name used for signing into windows/database).
        /// </summary>
        public string UserName { get; internal set; }

        /// <summary>
        /// The users full name.
        /// </summary>
        public string FullName { get; internal set; }

        /// <summary>
        /// The users first name.
        /// </summary>
        public string FirstName { get; internal set; }

        /// <summary>
        /// The users last name.
        /// </summary>
        public string LastName { get; internal set; }

        /// <summary>
        /// The users email.
        /// </summary>
        public string Email { get; internal set; }

        /// <summary>
        /// The users address.
        /// </summary>
        public string Address { get; internal set; }

        /// <summary>
        /// The users zip code.
        /// </summary>
        public string ZipCode { get; internal set; }

        /// <summary>
        /// The users room number.
        /// </summary>
        public string RoomNumber { get; internal set; }

        /// <summary>
        /// The users telephone number.
        /// </summary>
        public string PhoneNumber { get; internal set; }

        /// <summary>
        /// The users fax number.
        /// </summary>
        public string FaxNumber { get; internal set; }

        /// <summary>
        /// A field-by-field copy, so edits to the clone leave this instance untouched.
        /// </summary>
        internal UserInfo Clone()
        {
            return new UserInfo
            {
                UserName = UserName,
                FullName = FullName,
                FirstName = FirstName,
                LastName = LastName,
                Email = Email,
                Address = Address,
                ZipCode = ZipCode,
                RoomNumber = RoomNumber,
                PhoneNumber = PhoneNumber,
                FaxNumber = FaxNumber,
            };
        }

        /// <summary>
        /// Copies every field except UserName, which keeps its identity. A null userInfo throws.
        /// </summary>
        internal void UpdateFields(UserInfo userInfo)
        {
            FullName = userInfo.FullName;
            FirstName = userInfo.FirstName;
            LastName = userInfo.LastName;
            Email = userInfo.Email;
            Address = userInfo.Address;
            ZipCode = userInfo.ZipCode;
            RoomNumber = userInfo.RoomNumber;
            PhoneNumber = userInfo.PhoneNumber;
            FaxNumber = userInfo.FaxNumber;
        }
    }
}
