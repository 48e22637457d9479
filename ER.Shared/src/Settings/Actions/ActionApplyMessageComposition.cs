/*
 * Settings object for the insert signature / disclaimer rule action, holding one composition
 * layout container. Replacing the container flags the attached dirty indicator. The ID is a fresh
 * GUID per instance and can be replaced after cloning, and Description builds a three-part text
 * whose last part links back to this action.
 */
using System;
using System.Runtime.Serialization;
using ER.Shared.Settings.Disclaimers;

namespace ER.Shared.Settings.Actions
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ActionApplyMessageComposition : IRuleActionDesc
    {
        public ActionApplyMessageComposition()
        {
            // Starts with an empty container, so CompositionLayout is non-null on a newly
            // constructed action.
            m_compositionLayout = new CompositionLayoutsContainer();
        }

        private CompositionLayoutsContainer m_compositionLayout;
        
        [DataMember]
        public CompositionLayoutsContainer CompositionLayout 
        { 
            get { return m_compositionLayout; }
            set
            {
                // Flags the change before storing the value; the null check covers an indicator
                // set to null through DirtyIndicator.
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
                m_compositionLayout = value;
            }
        }

        public virtual string DisplayName
        {
            get { return "Insert signature / disclaimer"; }
        }

        /// <summary>
        /// Neither the ID setter nor SetNewIDAfterClone touches the dirty indicator.
        /// </summary>
        private string m_strID = Guid.NewGuid().ToString();
        [DataMember]
        public string ID
        {
            get
            {
                return m_strID;
            }
            set
            {
                m_strID = value;
            }
        }

        [NonSerialized]
        protected ER.Shared.Common.CDirtyIndicator m_dirtyIndicator = new ER.Shared.Common.CDirtyIndicator();
        public virtual ER.Shared.Common.CDirtyIndicator DirtyIndicator 
        {
            get { return m_dirtyIndicator; }
            set{  m_dirtyIndicator = value; }
        }

        public CDescription Description
        {
            get
            {
                return new CDescription()
                {
                    new CDescriptionPartText("Insert"),
                    new CDescriptionPartText("signature / apply"),
                    new CDescriptionPartLink("message composition", this)
                };
            }
        }

        public void SetNewIDAfterClone(string newID)
        {
            m_strID = newID;
        }
    }
}
