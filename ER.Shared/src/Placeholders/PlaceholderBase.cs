/*
 * Common base for placeholder descriptions. It stores the numeric ID, which is serialized through
 * the ID property, and builds the brace-wrapped tag from DisplayName and ID. Each subclass
 * supplies the name, format support, complexity and cloning.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public abstract class PlaceholderBase : IPlaceholderDesc
    {
        public PlaceholderBase()
        {
        }

        [Browsable(false), DataMember]
        public int ID
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        /// <summary>
        /// With DisplayName "Counter", an ID of 0 or below gives "{Counter}" and an ID of 3 gives
        /// "{Counter 3}".
        /// </summary>
        public string Tag
        {
            get
            {
                if (ID <= 0)
                    return "{" + DisplayName + "}";

                return "{" + DisplayName + " " + m_id.ToString() + "}";
            }
        }

        [DisplayName("Display name")]
        public abstract string DisplayName { get; }

        public abstract bool ExistInFormat(EnumMailFormat format);

        public abstract bool IsComplex { get; }

        public abstract IPlaceholderDesc Clone();

        /// <summary>
        /// Protected, so subclasses can read it directly, as Tag does, without going through the
        /// property.
        /// </summary>
        protected int m_id;
    }
}
