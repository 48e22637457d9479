/*
 * A settings-free filter for internal users. Its texts are constant, only one per collection is
 * allowed, it is not editable, and Clone makes a fresh instance with its own indicator.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterInternalUser : IUserFilter, Common.IDirtyIndicatorHost
    {
        public CDescription Description
        {
            get
            {
                return new CDescription {
                    new CDescriptionPartText("Internal users")
                };
            }
        }

        public string DisplayName
        {
            get { return "Internal users"; }
        }

        public string CondtionString()
        {
            return "Internal users";
        }

        public IUserFilter Clone()
        {
            return new CUserFilterInternalUser();
        }

        public bool OnlyOneInstanceAllowed
        {
            get { return true; }
        }

        public bool Editable
        {
            get { return false; }
        }

        public Common.CDirtyIndicator DirtyIndicator {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }

        /// <summary>
        /// Not serialized and never marked dirty by this class, which has no editable state; a host
        /// sets it through DirtyIndicator.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();
    }
}
