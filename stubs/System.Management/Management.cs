// Stand-in for System.Management (WMI), which Mono ships but does not implement. It answers the one
// query the program makes, "SELECT * FROM Win32_Processor", from /proc/cpuinfo: one object per
// physical processor with its Architecture, Caption, Family and ProcessorId.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> Properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            Properties = properties;
        }

        /// <summary>
        /// A property name that is not there gives null in this stub; System.Management on Windows
        /// throws a ManagementException for it.
        /// </summary>
        public object this[string propertyName] => Properties.TryGetValue(propertyName, out object value) ? value : null;
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> Items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            Items = items;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class ManagementObjectSearcher
    {
        private const string CPU_INFO_PATH = "/proc/cpuinfo";
        private readonly string QueryText;

        /// <summary>
        /// The scope is ignored here, and Get accepts only SELECT * FROM Win32_Processor, throwing
        /// ManagementException for any other query that WMI would answer.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString)
        {
            QueryText = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var match = Regex.Match(QueryText, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!match.Success || !match.Groups[1].Value.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid query: " + QueryText);
            }
            try
            {
                return new ManagementObjectCollection(ReadProcessors(File.ReadAllText(CPU_INFO_PATH)));
            }
            catch (IOException e)
            {
                throw new ManagementException(e.Message);
            }
        }

        private static int Number(Dictionary<string, string> block, string key)
        {
            if (!block.TryGetValue(key, out string text)) return 0;
            return text.StartsWith("0x") ? Convert.ToInt32(text.Substring(2), 16) : int.TryParse(text, out int value) ? value : 0;
        }

        /// <summary>
        /// Each blank-line separated block of cpuinfo is one logical processor; blocks sharing a
        /// "physical id" are one physical processor.
        /// </summary>
        private static List<ManagementObject> ReadProcessors(string cpuInfo)
        {
            var blocks = Regex.Split(cpuInfo.Trim(), @"\n\s*\n")
                .Select(block => block.Split('\n')
                    .Select(line => line.Split(new[] { ':' }, 2))
                    .Where(pair => pair.Length == 2)
                    .GroupBy(pair => pair[0].Trim())
                    .ToDictionary(group => group.Key, group => group.First()[1].Trim()))
                .Where(block => block.ContainsKey("processor"))
                .GroupBy(block => block.TryGetValue("physical id", out string id) ? id : "0")
                .Select(group => group.First());

            bool is64 = Environment.Is64BitOperatingSystem;
            var result = new List<ManagementObject>();
            foreach (var block in blocks)
            {
                var properties = new Dictionary<string, object>();
                if (block.ContainsKey("CPU implementer"))
                {
                    int architecture = Number(block, "CPU architecture");
                    properties["Architecture"] = (ushort)(is64 ? 12 : 5);
                    properties["Family"] = (ushort)architecture;
                    properties["Caption"] = $"ARMv{architecture} ({(is64 ? 64 : 32)}-bit) Family {architecture} Model {Number(block, "CPU part"):X} Revision {Number(block, "CPU revision")}";
                    properties["ProcessorId"] = $"{Number(block, "CPU implementer"):X2}{Number(block, "CPU variant"):X2}{Number(block, "CPU part"):X4}{Number(block, "CPU revision"):X8}";
                }
                else
                {
                    int family = Number(block, "cpu family"), model = Number(block, "model"), stepping = Number(block, "stepping");
                    // The CPUID signature: stepping, model, family and their extended parts.
                    int signature = (stepping & 0xF) | ((model & 0xF) << 4) | ((Math.Min(family, 15) & 0xF) << 8)
                        | ((model >> 4) << 16) | (family > 15 ? (family - 15) << 20 : 0);
                    properties["Architecture"] = (ushort)(is64 ? 9 : 0);
                    properties["Family"] = (ushort)family;
                    properties["Caption"] = $"{(is64 ? "Intel64" : "x86")} Family {family} Model {model} Stepping {stepping}";
                    properties["ProcessorId"] = $"{signature:X16}";
                }
                result.Add(new ManagementObject(properties));
            }
            return result;
        }
    }
}
