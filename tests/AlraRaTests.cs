/*
 * Checks helper extensions: enum display text read from attributes and resource managers, IsIn,
 * version-string padding, dictionary text, readable file sizes, folder names, and the caption and
 * buttons that the message box service shows for a message type. The current culture and the
 * resource manager held by LocalizedDisplayValueAttribute are process-wide. The assembly attribute
 * therefore turns off parallel test runs, and the constructor, which xUnit runs before each test,
 * resets both.
 */
using alraRa.Attributes;
using alraRa.Constants.Messages;
using alraRa.Constants.Utils;
using alraRa.Exceptions;
using alraRa.Utils.General;
using alraRa.Utils.Message;
using BranoLix.Exceptions.Constants;
using BranoLix.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AlraRaTests
    {
        /// <summary>
        /// Its one member names a resource key whose text has a placeholder, so the test can check
        /// that arguments are formatted into the localized value.
        /// </summary>
        private enum Formatted
        {
            [LocalizedDisplayValue("AttributeNotFound")]
            WithPlaceholder
        }

        /// <summary>
        /// A second enum type, so IsIn can be checked against a value of another type.
        /// </summary>
        private enum Numbered
        {
            Zero
        }

        public AlraRaTests()
        {
            // Invariant culture makes the size texts use a period, as in "1.5 KB".
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // EnumDisplayValues swaps this manager and even sets it to null, so each test starts
            // again from the UI labels.
            LocalizedDisplayValueAttribute.SetResourceManager(UILabels.ResourceManager);
        }

        [Fact]
        public void EnumDisplayValues()
        {
            Assert.Equal("Proxy Error", DortaRexErrorMessage.ProxyError.GetDisplayValue());
            Assert.Equal("The proxy reported an error. Please check the proxy settings.", DortaRexError.ProxyError.GetLocalizedDisplayValue());

            // The Formatted key lives in the messages resource, not in the UI labels; "x" fills
            // its placeholder.
            LocalizedDisplayValueAttribute.SetResourceManager(alraRa.Resources.Messages.ResourceManager);
            Assert.Equal("Attribute x was not found.", Formatted.WithPlaceholder.GetLocalizedDisplayValue("x"));

            // With no resource manager set, the lookup is expected to give null rather than throw.
            LocalizedDisplayValueAttribute.SetResourceManager(null);
            Assert.Null(DortaRexError.ProxyError.GetLocalizedDisplayValue());
        }

        [Fact]
        public void EnumWithoutTheAttributeThrows()
        {
            // CancelUploading carries no localized attribute; the exception message names the
            // missing attribute type.
            Assert.Equal("Attribute LocalizedDisplayValueAttribute was not found.", Assert.Throws<AttributeNotFoundException>(() => DortaRexError.CancelUploading.GetLocalizedDisplayValue()).Message);
            // The plain display value of this enum's ProxyError is expected to throw, although its
            // localized one exists.
            Assert.Throws<AttributeNotFoundException>(() => DortaRexError.ProxyError.GetDisplayValue());
        }

        [Fact]
        public void IsInComparesTypeAndValue()
        {
            Assert.True(DortaRexError.Connection.IsIn(DortaRexError.Credentials, DortaRexError.Connection));
            Assert.False(DortaRexError.Connection.IsIn(DortaRexError.Credentials));
            Assert.False(DortaRexError.Credentials.IsIn(Numbered.Zero));
            // A null argument is expected to give false, not an exception.
            Assert.False(DortaRexError.Credentials.IsIn(null));
        }

        [Fact]
        public void VersionStringIsUnifiedToTheRequestedParts()
        {
            Assert.Equal("1.2.0", StringUtils.ToVersionStringUnified("1.2", 3));
            Assert.Equal("1.2.3", StringUtils.ToVersionStringUnified("1.2.3.4", 3));
            Assert.Equal("1.2.3.0", StringUtils.ToVersionStringUnified("1.2.3", 4));
            Assert.Equal("1.0", StringUtils.ToVersionStringUnified("1", 2));
        }

        [Fact]
        public void DictionaryAsText()
        {
            // Each pair becomes "key: value", and the pairs are joined with the comma separator.
            Assert.Equal("a: 1, b: 2", new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }.ToString(StringUtils.COMMA_SEPARATOR));
        }

        /// <summary>
        /// Sizes step by 1024 and show one decimal: 1536 / 1024 = 1.5 KB, while 1023 stays in
        /// bytes. The GB row needs a long literal because 2,684,354,560 exceeds int.MaxValue; the
        /// MB row, 1,572,864, fits in an int.
        /// </summary>
        [Theory]
        [InlineData(0, "0 B")]
        [InlineData(1023, "1023 B")]
        [InlineData(1536, "1.5 KB")]
        [InlineData(1024 * 1024 * 3 / 2, "1.5 MB")]
        [InlineData(1024L * 1024 * 1024 * 5 / 2, "2.5 GB")]
        public void FileSizeIsReadable(long length, string expected)
        {
            // SetLength gives the temporary file the exact length without writing any data, and
            // the size text is then read from the file on disk.
            string path = Path.GetTempFileName();
            using (FileStream file = File.OpenWrite(path))
            {
                file.SetLength(length);
            }
            Assert.Equal(expected, FileUtils.GetSizeReadable(path));
            File.Delete(path);
        }

        [Fact]
        public void FolderNameIsTheLastSegment()
        {
            Assert.Equal("alice", FileUtils.GetFolderName("/policies/alice"));
        }

        [Fact]
        public void MessageBoxFollowsTheMessageType()
        {
            string caption = null;
            List<string> buttons = null;
            // Show blocks in a modal loop on this thread; the WinForms timer ticks inside that
            // loop, so it can read the open box and press a button to end it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault();
                // Ticks that come before the box has opened do nothing and wait for the next one.
                if (box == null)
                {
                    return;
                }
                timer.Stop();
                caption = box.Text;
                List<Button> boxButtons = AllControls(box).OfType<Button>().ToList();
                // Ampersands mark mnemonic keys in button texts, so they are dropped before
                // comparing.
                buttons = boxButtons.Select(button => button.Text.Replace("&", string.Empty)).ToList();
                // For a Yes/No box the last button found is No, so Show is expected to return No.
                boxButtons.Last().PerformClick();
            };
            timer.Start();

            DialogResult result = new MessageBoxService().Show(MessageType.InfoYesNo, "Question?");

            Assert.Equal("Information", caption);
            Assert.Equal(new[] { "Yes", "No" }, buttons);
            Assert.Equal(DialogResult.No, result);
        }

        /// <summary>
        /// Walks all nested controls depth-first, so buttons inside containers are found too.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(AllControls(child)));
        }
    }
}
