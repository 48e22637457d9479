/*
 * A settings-free filter for users disabled in the directory. Its three texts are fixed, only one
 * instance is allowed, it is not editable, and Clone returns a plain new instance.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterDisabledInAD : IUserFilter, Common.IDirtyIndicatorHost
    {
        public CDescription Description
        {
            get
            {
                return new CDescription {
                    new CDescriptionPartText("Disabled Active Directory user")
                };
            }
        }

        public string DisplayName
        {
            get { return "Disabled in AD"; }
        }

        public string CondtionString()
        {
            return "Disabled in AD";
        }

        public IUserFilter Clone()
        {
            return new CUserFilterDisabledInAD();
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
        /// Not serialized and never set dirty here, since the filter has nothing to change; hosts
        /// swap it through DirtyIndicator.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();
    }
}
