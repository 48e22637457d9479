/*
 * A filter that stands for all users and holds no settings of its own. Its texts are fixed, only
 * one may be used, it cannot be edited, and Clone just makes a new instance.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterAllUsers : IUserFilter, Common.IDirtyIndicatorHost
    {
        public CDescription Description
        {
            get
            {
                return new CDescription { new CDescriptionPartText("All users") };
            }
        }

        public string DisplayName
        {
            get { return "All users"; }
        }

        public string CondtionString()
        {
            return "All users";
        }

        public IUserFilter Clone()
        {
            return new CUserFilterAllUsers();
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
        /// Not serialized and never marked dirty by this class; a host collection replaces it
        /// through DirtyIndicator.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();
    }
}
