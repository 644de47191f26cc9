// Stand-in for the DotCMIS client library: the plain wire format that this stand-in and
// stubs/CmisServer share (the server compiles this file too). A property is one line: its
// escaped id, then each escaped value after a tab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DotCMIS
{
    internal static class Wire
    {
        private const char VALUE_SEPARATOR = '\t';
        private const char LINE_END = '\n';

        public static string Write(IDictionary<string, List<string>> properties)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, List<string>> property in properties)
            {
                text.Append(Uri.EscapeDataString(property.Key));
                property.Value.ForEach(value => text.Append(VALUE_SEPARATOR).Append(Uri.EscapeDataString(value)));
                text.Append(LINE_END);
            }
            return text.ToString();
        }

        public static Dictionary<string, List<string>> Read(string text)
        {
            return text.Split(new[] { LINE_END }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(VALUE_SEPARATOR).Select(Uri.UnescapeDataString).ToList())
                .ToDictionary(parts => parts[0], parts => parts.Skip(1).ToList());
        }
    }
}
