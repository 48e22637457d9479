/*
 * Describes a counter placeholder whose only setting is a reset mode. Clone copies that mode and
 * the ID. The placeholder is limited to HTML, plain text and RTF, and it reports itself as
 * complex.
 */
using System;
using System.Runtime.Serialization;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderCounter : PlaceholderBase
    {
        public PlaceholderCounter() : base()
        {
        }

        [DataMember]
        public EnumResetMode ResetMode
        {
            get => _resetMode;
            set => _resetMode = value;
        }

        /// <summary>
        /// ResetMode is a value type, so the clone shares nothing with this instance.
        /// </summary>
        public override ER.Shared.Common.IPlaceholderDesc Clone()
        {
            return new PlaceholderCounter() { ResetMode = this.ResetMode, ID = ID };
        }

        /// <summary>
        /// Any format value other than these three returns false.
        /// </summary>
        public override bool ExistInFormat(ER.Shared.Common.EnumMailFormat format)
        {
            switch (format)
            {
                case ER.Shared.Common.EnumMailFormat.HTML:
                case ER.Shared.Common.EnumMailFormat.PlainText:
                case ER.Shared.Common.EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                return "Counter";
            }
        }

        public enum Props
        {
            ResetMode
        };

        /// <summary>
        /// never is the first member and so the zero value; a fresh counter starts in never until
        /// ResetMode is set.
        /// </summary>
        public enum EnumResetMode
        {
            never,
            daily,
            monthly,
            annually
        };

        /// <summary>
        /// Returns true, unlike the simple placeholders, which return false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }

        #region private
        /// <summary>
        /// Backing store for ResetMode and serialized through it.
        /// </summary>
        private EnumResetMode _resetMode;
        #endregion
    }
}
