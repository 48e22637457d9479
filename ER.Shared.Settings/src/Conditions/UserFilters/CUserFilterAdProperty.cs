/*
 * A user filter that selects directory users by property comparisons held in Criteria. Its
 * description is fixed text with a link part, and CondtionString wraps the criteria's text in a
 * fixed label.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterAdProperty : IUserFilter, Common.IDirtyIndicatorHost
    {
        /// <summary>
        /// Not serialized, so null after binary deserialization until a host assigns one.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator(); 
        
        public CUserFilterAdProperty()
        {
            Criteria = new AD.ADPropertyCompareCriteria();
        }

        /// <summary>
        /// Keeps the given criteria object itself, not a copy; null is accepted and CondtionString
        /// handles it.
        /// </summary>
        public CUserFilterAdProperty(AD.ADPropertyCompareCriteria criteria)
        {
            this.Criteria = criteria;
        }

        public CDescription Description
        {
            get
            {
                return new CDescription
                {
                    new CDescriptionPartText("Active Directory user with"),
                    new CDescriptionPartLink("defined", this),
                    new CDescriptionPartText(" properties")
                };
            }
        }

        public string DisplayName
        {
            get { return "Active Directory filter"; }
        }

        /// <summary>
        /// Setting Criteria does not mark the filter dirty.
        /// </summary>
        public AD.ADPropertyCompareCriteria Criteria { get; set; }

        /// <summary>
        /// With null Criteria this yields the label followed by an empty pair of quotes.
        /// </summary>
        public string CondtionString()
        {
            string str = "";

            if (this.Criteria != null)
               str = this.Criteria.ToString();

            return string.Format("AD Properties Filter: '{0}'", str);
        }

        /// <summary>
        /// The clone receives a deep copy of Criteria, so an edit through either filter stays in
        /// that filter.
        /// </summary>
        public IUserFilter Clone()
        {
            return new CUserFilterAdProperty(Common.CObjectCloner<AD.ADPropertyCompareCriteria>.Proceed(this.Criteria));
        }

        public bool OnlyOneInstanceAllowed {
            get { return false; }
        }

        public bool Editable {
            get { return true; }
        }

        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }
    }
}
