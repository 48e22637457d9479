/*
 * Describes a survey placeholder that holds only a survey identifier. It is offered for HTML mail
 * alone and reports itself as complex. Clone copies SurveyID and ID into a new instance.
 */
#region Using directives

using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

#endregion

namespace ER.Shared.Placeholders
{
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderFacesSurvey : PlaceholderBase
    {

        #region Public properties

        /// <summary>
        /// SurveyID is this class's only own DataMember. DisplayName and IsComplex are computed and
        /// never serialized.
        /// </summary>
        [DataMember]
        public string SurveyID
        {
            get;
            set;
        }

        #region interface IPlaceholderDesc

        public override string DisplayName
        {
            get
            {
                return "Survey"; 
            }
        }

        #endregion

        #endregion

        #region Public methods

        #region interface IPlaceholderDesc

        public override IPlaceholderDesc Clone()
        {
            return new PlaceholderFacesSurvey
                {
                    SurveyID = SurveyID,
                    ID = ID
                };
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            // PlainText, RTF and any other format return false.
            return format == EnumMailFormat.HTML;
        }

        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }
        #endregion

        #endregion
    }
}
