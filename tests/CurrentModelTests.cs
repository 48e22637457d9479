/*
 * Checks the current-format model: placeholder tags, clones and prototype containers, a
 * DataContractSerializer round trip of filters and a composition action, and the validity of
 * filter trees. RoundTrip writes an object to memory and reads it back with the same serializer. A
 * type that the serializer cannot handle, or that loses data on the way, therefore fails the test.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using C2Common.AD;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Settings.Actions;
using ER.Shared.Settings.Filters;
using EVVEREL.PlaceholdersConditional;
using EVVEREL.Settings;
using Xunit;

namespace Backend.Tests
{
    // J12: the current-format model (parts 005 and 009).
    public class CurrentModelTests
    {
        private static T RoundTrip<T>(T value)
        {
            // The serializer is built for the declared type T. Derived types held inside, such as
            // the filters in a collection, must be declared as known types, or
            // DataContractSerializer throws SerializationException.
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The stream is rewound so that ReadObject starts from the first byte written.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void PlaceholdersGiveTagsClonesAndFormats()
        {
            PlaceholderSenderProperty department = new PlaceholderSenderProperty("Department") { ID = 2 };
            // A tag is the name and the ID inside braces, so Department with ID 2 gives
            // "{Department 2}". With the ID left unset, the loaded action's placeholder below
            // gives "{Department}".
            Assert.Equal("{Department 2}", department.Tag);
            Assert.Equal("{Department 2}", ((PlaceholderBase)department.Clone()).Tag);
            Assert.True(department.ExistInFormat(EnumMailFormat.RTF));

            PlaceholderConditional conditional = new PlaceholderConditional("Greeting",
                new[] { new ConditionalValue(new FilterCollection(new FilterUserExternal()), "Dear customer") }, "Hello") { ID = 1 };
            PlaceholderConditional copy = (PlaceholderConditional)conditional.Clone();
            Assert.Equal("{Greeting 1}", copy.Tag);
            // Clone copies the conditional values deeply, so the clone's condition collection is a
            // separate object.
            Assert.NotSame(conditional.ConditionalValues.First().Conditions, copy.ConditionalValues.First().Conditions);

            CEditorPlaceholderPrototypes sender = new CEditorPlaceholderPrototypes("Sender");
            sender.Add(department);
            CEditorPlaceholderPrototypes all = new CEditorPlaceholderPrototypes("All");
            all.Add(new PlaceholderMessageSubject());
            // Adding the same placeholder again and adding a subcontainer both leave the count at
            // one. FindPlaceholderByName still searches the subcontainer, ignoring case.
            all.Add(all[0]);
            all.AddSubcontainer(sender);
            Assert.Single(all);
            Assert.Same(department, all.FindPlaceholderByName("department"));
        }

        [Fact]
        public void FiltersAndActionsAreSavedAndLoaded()
        {
            FilterCollection conditions = new FilterCollection(
                new FilterUserIsAdGroup(new CDistinguishedName("CN=Sales,DC=example,DC=com"), EnumPersonType.Sender),
                new FilterOr(),
                new FilterNot(new FilterUserExternal()),
                new FilterHeaderNameAndValue("X-Mailer", EnumTextSearchOperator.Contains, "Bulk", EnumTextSearchOperator.Contains));
            FilterCollection loaded = RoundTrip(conditions);
            // The filter types come back in their original order.
            Assert.Equal(conditions.Select(f => f.GetType()), loaded.Select(f => f.GetType()));
            Assert.Equal("CN=Sales,DC=example,DC=com", ((FilterUserIsAdGroup)loaded[0]).DistinguishedName.ToString());

            ActionApplyMessageComposition action = new ActionApplyMessageComposition();
            action.CompositionLayout.Html.Bottom.Content = "<p>{Department}</p>";
            action.CompositionLayout.Html.Placeholders.Add(new PlaceholderSenderProperty("Department"));
            ActionApplyMessageComposition loadedAction = RoundTrip(action);
            Assert.Equal(action.ID, loadedAction.ID);
            Assert.Equal("<p>{Department}</p>", loadedAction.CompositionLayout.Html.Bottom.Content);
            Assert.Equal("{Department}", ((PlaceholderBase)loadedAction.CompositionLayout.Html.Placeholders.Single()).Tag);
        }

        [Fact]
        public void FilterTreeIsValidOnlyWhenEveryBranchIs()
        {
            Assert.True(new FilterCollection(new FilterUserExternal(), new FilterOr(), new FilterNot(new FilterUserInternal())).IsValid());
            // A FilterNot around null makes the whole collection invalid, even when nested inside
            // another FilterNot. A null Filters list is invalid too.
            Assert.False(new FilterCollection(new FilterUserExternal(), new FilterNot(new FilterNot(null))).IsValid());
            Assert.False(new FilterCollection { Filters = null }.IsValid());
        }
    }
}
