/*
 * Adds a badge list to User and can copy an existing User.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZendaVia.Web.Api.Models.Users
{
    public class UserWithBadges : User
    {
        public IEnumerable<UserBadge> Badges { get; set; }

        public UserWithBadges()
        {

        }

        /// <summary>
        /// Copies by reflection: each writable public property of the source's runtime type goes to
        /// the same-named property here, names this type lacks are skipped, and references are
        /// shared, not cloned.
        /// </summary>
        public UserWithBadges(User user)
        {
            foreach (var f in user.GetType().GetProperties().Where(x => x.CanWrite))
            {
                GetType().GetProperty(f.Name)?.SetValue(this, f.GetValue(user, null), null);
            }
        }
    }
}
