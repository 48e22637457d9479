/*
 * Checks that placeholders survive being stored as blob strings through CPlaceholderHelper: a
 * straight round trip, a blob written under first-generation type names with BinaryFormatter, and
 * Clone keeping the values set on an object.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using C2Common;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Placeholders.Utils;
using Xunit;

namespace Backend.Tests
{
    // J13, blob half: placeholders stored as blobs in templates (part 011).
    public class PlaceholderBlobTests
    {
        // Writes types under the names the first generation stored them with.
        private class OldNamesBinder : SerializationBinder
        {
            /// <summary>
            /// Maps every type to the "RulesProcessor" assembly and the
            /// "RulesProcessor.Placeholders" namespace, keeping only the simple name; for example,
            /// CPlaceholderSenderProperty becomes
            /// "RulesProcessor.Placeholders.CPlaceholderSenderProperty".
            /// </summary>
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = "RulesProcessor";
                typeName = "RulesProcessor.Placeholders." + serializedType.Name;
            }

            /// <summary>
            /// The binder is only used for writing; reading through it throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new NotSupportedException();
            }
        }

        [Fact]
        public void PlaceholderGoesToABlobAndBack()
        {
            CPlaceholderSenderProperty placeholder = new CPlaceholderSenderProperty("Department") { Formatting = EnumTextualPlaceholderFormatting.UpperCase };

            CPlaceholderSenderProperty loaded = (CPlaceholderSenderProperty)CPlaceholderHelper.PlaceholderFromBlob(CPlaceholderHelper.PlaceholderToBlob(placeholder));

            Assert.Equal("Department", loaded.DisplayName);
            Assert.Equal(EnumTextualPlaceholderFormatting.UpperCase, loaded.Formatting);
        }

        [Fact]
        public void BlobOfTheOldGenerationLoadsThroughTheLegacyBinder()
        {
            MemoryStream stream = new MemoryStream();
            // Serializes with the renamed types, so the blob holds only the old names, which
            // PlaceholderFromBlob must map back to the current types.
            new BinaryFormatter { Binder = new OldNamesBinder() }.Serialize(stream, new CPlaceholderSenderProperty("Title") { Formatting = EnumTextualPlaceholderFormatting.LowerCase });

            // The blob is the base64 text of the formatter's bytes, the same form
            // PlaceholderFromBlob reads.
            CPlaceholderSenderProperty loaded = (CPlaceholderSenderProperty)CPlaceholderHelper.PlaceholderFromBlob(Convert.ToBase64String(stream.ToArray()));

            Assert.Equal("Title", loaded.DisplayName);
            Assert.Equal(EnumTextualPlaceholderFormatting.LowerCase, loaded.Formatting);
        }

        [Fact]
        public void ClonesKeepWhatWasSet()
        {
            // The predicate is true only for HTML, so on the clone ExistInFormat(RTF) must be
            // false, which shows the predicate was carried over.
            Function<EnumMailFormat, bool> htmlOnly = format => format == EnumMailFormat.HTML;
            CPlaceholderDateTimeGeneric date = (CPlaceholderDateTimeGeneric)new CPlaceholderDateTimeGeneric("Due date", 7, htmlOnly) { Format = "yyyy" }.Clone();
            // DisplayName and the custom data 7 come from the constructor; Format is set
            // afterwards, and the clone keeps both.
            Assert.Equal(new object[] { "Due date", 7, "yyyy", false }, new object[] { date.DisplayName, date.CustomData, date.Format, date.ExistInFormat(EnumMailFormat.RTF) });

            CPlaceholderMessageAttachmentsFilenames names = new CPlaceholderMessageAttachmentsFilenames { Mode = CPlaceholderMessageAttachmentsFilenames.EnumMode.OnlyName };
            Assert.Equal(CPlaceholderMessageAttachmentsFilenames.EnumMode.OnlyName, ((CPlaceholderMessageAttachmentsFilenames)names.Clone()).Mode);
        }
    }
}
