
namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Represents a step which is assigned to a principal and has not been completed.
    /// </summary>
    public class CurrentStep
    {
        /// <summary>
        /// Instances are created only within this assembly and filled in through the setters.
        /// </summary>
        internal CurrentStep()
        {

        }

        /// <summary>
        /// Gets the type that the job step is assigned to (group or a user).
        /// </summary>
        public JobAssignmentType AssignedType { get; set; }

        /// <summary>
        /// Gets the name of the principal to whom the job step is assigned.
        /// </summary>
        public string AssignedTo { get; set; }

        /// <summary>
        /// Gets the id of the job step.
        /// </summary>
        public string StepID { get; set; }

        /// <summary>
        /// Gets the name of the job step.
        /// </summary>
        public string StepName { get; set; }

        /// <summary>
        /// Percent complete
        /// </summary>
        public double PercentComplete { get; set; }

        /// <summary>
        /// Default ToString
        /// </summary>
        /// <returns>The step name, step id, assigned to and percent complete</returns>
        public override string ToString()
        {
            // PercentComplete is printed as stored, with no rounding, so 37.5 shows as "37.5%".
            return string.Format("Step {0} ({1}) is assigned to {2}, Percentage Complete={3}%", StepName, StepID, AssignedTo, PercentComplete);
        }

        /// <summary>
        /// Default equals
        /// </summary>
        /// <param name="obj">An object to compare per this CurrentStep instance</param>
        /// <returns>True or False to show if the objects are equivalent or not</returns>
        public override bool Equals(object obj)
        {
            // Equality compares assignment and step identity but not PercentComplete, so the same
            // step at different progress counts as equal.
            CurrentStep other = obj as CurrentStep;
            if (other == null)
            {
                return false;
            }
            return AssignedType == other.AssignedType && AssignedTo == other.AssignedTo && StepID == other.StepID && StepName == other.StepName;
        }

        /// <summary>
        /// Default GetHashCode
        /// </summary>
        /// <returns>The hashcode value</returns>
        public override int GetHashCode()
        {
            // Only the fields that Equals compares feed the hash, which keeps equal steps at equal
            // hashes. Null strings are skipped instead of hashed.
            int hashCode = 41; //This is an arbitrary prime number
            if (AssignedTo != null)
            {
                hashCode = hashCode * 59 + AssignedTo.GetHashCode();
            }
            hashCode = hashCode * 59 + AssignedType.GetHashCode();
            if (StepID != null)
            {
                hashCode = hashCode * 59 + StepID.GetHashCode();
            }
            if (StepName != null)
            {
                hashCode = hashCode * 59 + StepName.GetHashCode();
            }
            return hashCode;
        }
    }
}
