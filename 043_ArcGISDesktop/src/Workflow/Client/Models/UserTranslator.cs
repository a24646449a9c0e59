/*
 * Maps generated Swagger user and group models onto the client's own types, returning null for
 * null input. The portal user description becomes a UserDescription with its assignable flag. The
 * REST user becomes a User with groups and privileges copied into new arrays, and its assignable
 * flag is left at false.
 */
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    static class UserTranslator
    {
        internal static UserDescription ToUser(this EsriWorkflowModelsPortalUserDescription user)
        {
            if (user is null) { return null; }
            return new UserDescription()
            {
                Username = user.Username,
                FullName = user.FullName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                Thumbnail = user.Thumbnail,
                IsAssignable = user.IsAssignable,
            };
        }

        internal static User ToUser(this EsriWorkflowModelsRestUser user)
        {
            if (user is null) { return null; }
            return new User()
            {
                Username = user.Username,
                FullName = user.FullName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
                Thumbnail = user.Thumbnail,
                Groups = user.Groups?.ToArray(),
                Privileges = user.Privileges?.ToArray()
            };
        }
    }

    static class GroupTranslator
    {
        internal static Group ToGroup(this EsriWorkflowModelsRestGroup group)
        {
            if (group is null) { return null; }
            return new Group()
            {
                Id = group.Id,
                Name = group.Name,
                IsAssignable = group.IsAssignable,
                Thumbnail = group.Thumbnail,
            };
        }
    }
}
