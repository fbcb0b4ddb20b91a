/*
 * Tests the message items and the theme assembly's embedded resources without starting WPF. The
 * static constructor registers the pack URI scheme so that icon URIs parse, and a file-based
 * ResourceManager is built once by copying the embedded Labels resource to the test output folder.
 * Every message key in the tests is made over that manager. ItemsOfEachKind pairs one item of each
 * kind with its expected priority and icon file, and the first two tests walk that table. The last
 * two tests check equality by message ID and the raw label strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Ralsatra.ApplicationFramework.Internationalization;
using Ralsatra.Theme.Resources;
using Ralsatra.Theme.Utility;
using Xunit;

namespace Ralsatra.Theme.Tests
{
    public class MessageItemTests
    {
        private const string Images = "pack://application:,,,/Ralsatra.Theme;component/Resources/Images/";

        static MessageItemTests()
        {
            // A WPF application registers the pack scheme when it starts; these tests run without WPF.
            if (!UriParser.IsKnownScheme("pack"))
            {
                // Registering a scheme twice throws, hence the IsKnownScheme check; -1 gives the
                // scheme no default port.
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        // Labels' own ResourceManager cannot be made here: it reads the assembly's attributes, and
        // the type of ThemeInfo lies in PresentationFramework, which does not load without WPF.
        // The keys are therefore made as Labels.MessageKeys makes them, over the same embedded
        // resource, which a file-based ResourceManager reads.
        private static readonly ResourceManager LabelsResources = ReadEmbeddedLabels();

        private static ResourceManager ReadEmbeddedLabels()
        {
            // The copy overwrites any file left by an earlier run, and its name must match the
            // base name "Labels" given to CreateFileBasedResourceManager below.
            using (var resource = typeof(Labels).Assembly.GetManifestResourceStream("Ralsatra.Theme.Resources.Labels.resources"))
            using (var file = File.Create(Path.Combine(AppContext.BaseDirectory, "Labels.resources")))
            {
                resource.CopyTo(file);
            }

            // With no culture-specific files beside it, lookups in any culture fall back to this
            // neutral file; null selects the default ResourceSet type.
            return ResourceManager.CreateFileBasedResourceManager("Labels", AppContext.BaseDirectory, null);
        }

        private static RalsatraMessageBase Message(string name, int id)
        {
            return new RalsatraMessageBase(new MessageKey(LabelsResources, name, id));
        }

        private static (MessageItem Item, MessagePriority Priority, string Icon)[] ItemsOfEachKind()
        {
            // Each item wraps this same message, ID 1250000 over the resource whose text is
            // "Messages", so only the priority and icon differ from kind to kind.
            var message = Message(Labels.ResourceNames.lblMessagesBoxTitle, 1250000);
            return new (MessageItem, MessagePriority, string)[]
            {
                (new InfoMessageItem(message), MessagePriority.Information, "InfoMessage.png"),
                (new WarningMessageItem(message), MessagePriority.Warning, "WarningMessage.png"),
                (new ValidationErrorMessageItem(message), MessagePriority.ValidationError, "ValidationErrorMessage.png"),
                (new ErrorMessageItem(message), MessagePriority.Error, "ErrorMessage.png"),
            };
        }

        [Fact]
        public void EachKindOfItemGivesItsPriorityIdTextsAndIcon()
        {
            foreach (var (item, priority, icon) in ItemsOfEachKind())
            {
                Assert.Equal(priority, item.Priority);
                // The expected texts follow RalsatraMessageBase's formats: ID 1250000 and text
                // "Messages" give "1250000: Messages" and "Messages (1250000)".
                Assert.Equal("1250000", item.ItemId);
                Assert.Equal("Messages", item.MessageOnly);
                Assert.Equal("1250000: Messages", item.MessageWithId);
                Assert.Equal("Messages (1250000)", item.MessageUIWithId);
                Assert.Equal(Images + icon, item.IconUri.ToString());
            }
        }

        [Fact]
        public void TheAssemblyHoldsTheThemeAndEachIconAnItemPointsAt()
        {
            var names = new List<string>();
            // The keys of g.resources are the lower-case paths of the assembly's compiled XAML and
            // resource files, which is why the expected paths are lowered.
            using (var reader = new ResourceReader(typeof(Labels).Assembly.GetManifestResourceStream("Ralsatra.Theme.g.resources")))
            {
                var entries = reader.GetEnumerator();
                while (entries.MoveNext())
                {
                    names.Add((string)entries.Key);
                }
            }

            const string Component = ";component/";
            Assert.Contains("themes/generic.baml", names);
            foreach (var (item, _, _) in ItemsOfEachKind())
            {
                var path = item.IconUri.AbsolutePath;
                // For example, ".../Ralsatra.Theme;component/Resources/Images/InfoMessage.png"
                // leaves "Resources/Images/InfoMessage.png" after ";component/", lowered to
                // "resources/images/infomessage.png".
                Assert.Contains(path.Substring(path.IndexOf(Component, StringComparison.Ordinal) + Component.Length).ToLowerInvariant(), names);
            }
        }

        [Fact]
        public void ItemsAreEqualByMessageIdAloneAndNullEqualsOnlyNull()
        {
            var info = new InfoMessageItem(Message(Labels.ResourceNames.lblMessagesBoxTitle, 1250000));
            var error = new ErrorMessageItem(Message(Labels.ResourceNames.lblMessagesBoxTitle, 1250000));
            var other = new InfoMessageItem(Message(Labels.ResourceNames.HorizontalEllipsis, 1250004));
            MessageItem none = null;

            // info and error differ in kind but share ID 1250000, so each equality route,
            // Equals(object), the typed Equals, == and !=, must agree, and their hash codes must
            // match.
            Assert.True(info.Equals((object)error));
            Assert.True(info.Equals(error));
            Assert.True(info == error);
            Assert.False(info != error);
            Assert.Equal(info.GetHashCode(), error.GetHashCode());

            Assert.False(info.Equals((object)other));
            Assert.False(info.Equals(other));
            Assert.False(info == other);
            Assert.True(info != other);

            // A string holding the same digits is not equal. A null on either side of == gives
            // false rather than throwing, and two nulls are equal.
            Assert.False(info.Equals((object)"1250000"));
            Assert.False(info.Equals((object)null));
            Assert.False(info.Equals(none));
            Assert.False(info == none);
            Assert.False(none == info);
            Assert.True(none != info);
            Assert.True(none == (MessageItem)null);
        }

        [Fact]
        public void TheEmbeddedLabelsHoldTheStringsLabelsReads()
        {
            // The ampersand entry is stored as the escaped character reference text and comes back
            // unchanged from the lookup.
            Assert.Equal("&#38;", LabelsResources.GetString(Labels.ResourceNames.Conversion_AmpersAnd));
            Assert.Equal("…", LabelsResources.GetString(Labels.ResourceNames.HorizontalEllipsis));
            Assert.Equal("Messages", LabelsResources.GetString(Labels.ResourceNames.lblMessagesBoxTitle));
            Assert.Equal("Scroll left", LabelsResources.GetString(Labels.ResourceNames.ListBoxStyle_RepeatButtonLeft_Tooltip));
            Assert.Equal("Scroll right", LabelsResources.GetString(Labels.ResourceNames.ListBoxStyle_RepeatButtonRight_Tooltip));
        }
    }
}
