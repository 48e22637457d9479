using System.Collections.Generic;
using System.Runtime.Serialization;
using ER.Shared.Placeholders;

namespace ER.Shared.Settings.Disclaimers
{
    /// <summary>
    /// How a section is inserted into a message that may already hold a disclaimer.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class CompositionSectionOptions
    {
        [DataMember]
        public bool DoNotInsertIfAlreadyExists { get; set; } = true;

        [DataMember]
        public bool RemoveExistingDisclaimer { get; set; }

        /// <summary>
        /// Bottom section: inserted after the reply's own text rather than at the very end.
        /// </summary>
        [DataMember]
        public bool InsertAfterResponse { get; set; }

        /// <summary>
        /// Inserted as one of several disclaimers a message may get from several rules.
        /// </summary>
        [DataMember]
        public bool IsMultiDisclaimer { get; set; }
    }

    /// <summary>
    /// The images a composition's content shows, by the file name the content refers to them by.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.calnelia.com")]
    public class CompositionImages : Dictionary<string, byte[]>
    {
    }

    /// <summary>
    /// One section (top, bottom, left or right) of a message composition; a new one is visible.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class CompositionSection : ICompositionSection
    {
        public CompositionSection(string strDisplayName)
        {
            DisplayName = strDisplayName;
            Visible = true;
            Options = new CompositionSectionOptions();
        }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public CompositionSectionOptions Options { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// The sections of one message format and the placeholders their content uses.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class CompositionLayout
    {
        [DataMember]
        public CompositionSection Top { get; set; } = new CompositionSection("Top");

        [DataMember]
        public CompositionSection Bottom { get; set; } = new CompositionSection("Bottom");

        [DataMember]
        public CompositionSection Left { get; set; } = new CompositionSection("Left");

        [DataMember]
        public CompositionSection Right { get; set; } = new CompositionSection("Right");

        [DataMember]
        public PlaceholdersCollection Placeholders { get; set; } = new PlaceholdersCollection();

        [DataMember]
        public CompositionImages Images { get; set; } = new CompositionImages();
    }

    /// <summary>
    /// A message composition in each format a message may have.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class CompositionLayoutsContainer
    {
        [DataMember]
        public CompositionLayout PureText { get; set; } = new CompositionLayout();

        [DataMember]
        public CompositionLayout Html { get; set; } = new CompositionLayout();

        [DataMember]
        public CompositionLayout Rtf { get; set; } = new CompositionLayout();
    }
}
