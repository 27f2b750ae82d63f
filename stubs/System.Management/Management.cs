// Stand-in for WMI (System.Management), which Mono does not implement: the members Cydevex.Activation's SystemData
// calls, for the classes and properties it asks for, read from this system (/etc/os-release, the
// kernel release, /etc/machine-id, /proc/meminfo, /proc/cpuinfo).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Any text is taken whole as the class name, so a full WMI path with a namespace before the
    /// class matches neither class below and gives no instances, where WMI would resolve the path.
    /// </summary>
    public class ManagementClass
    {
        readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(SystemClasses.Instances(className));
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>Runs "SELECT ... FROM class": every instance of the class.</summary>
        public ManagementObjectCollection Get()
        {
            // Only the class after FROM is read; a property list or a WHERE clause is ignored, so
            // every instance comes back, where WMI would filter and select by them.
            var m = Regex.Match(queryString, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ArgumentException("Invalid query: " + queryString);
            return new ManagementObjectCollection(SystemClasses.Instances(m.Groups[1].Value));
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects.ToList();
        }

        public int Count => objects.Count;
        public IEnumerator<ManagementObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> values;

        internal ManagementObject(Dictionary<string, object> values)
        {
            this.values = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The property's value (null where this system does not tell it); an unknown name throws.</summary>
        public object this[string propertyName] => values[propertyName];

        /// <summary>
        /// Only the few properties set in SystemClasses are here, where WMI lists every property of
        /// the class.
        /// </summary>
        public PropertyDataCollection Properties => new PropertyDataCollection(values.Select(p => new PropertyData(p.Key, p.Value)));
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        readonly List<PropertyData> properties;

        internal PropertyDataCollection(IEnumerable<PropertyData> properties)
        {
            this.properties = properties.ToList();
        }

        public int Count => properties.Count;
        public IEnumerator<PropertyData> GetEnumerator() => properties.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    /// <summary>The WMI classes asked for, read from this (Linux) system.</summary>
    static class SystemClasses
    {
        internal static IEnumerable<ManagementObject> Instances(string className)
        {
            if (string.Equals(className, "Win32_OperatingSystem", StringComparison.OrdinalIgnoreCase)) {
                return new[] { new ManagementObject(new Dictionary<string, object> {
                    ["Caption"] = KeyValues(ReadText("/etc/os-release") ?? ReadText("/usr/lib/os-release"), '=')
                        .Where(p => p.Key == "PRETTY_NAME").Select(p => p.Value.Trim('"', '\'')).FirstOrDefault(),
                    ["Version"] = ReadText("/proc/sys/kernel/osrelease")?.Trim(),
                    ["SerialNumber"] = (ReadText("/etc/machine-id") ?? ReadText("/var/lib/dbus/machine-id"))?.Trim(),
                    ["TotalVisibleMemorySize"] = KeyValues(ReadText("/proc/meminfo"), ':')
                        .Where(p => p.Key == "MemTotal").Select(p => (ulong?)ulong.Parse(p.Value.Split(' ')[0])).FirstOrDefault(),
                }) };
            }
            if (string.Equals(className, "Win32_Processor", StringComparison.OrdinalIgnoreCase)) {
                // One instance per physical processor; /proc/cpuinfo holds one block per logical one.
                return (ReadText("/proc/cpuinfo") ?? "").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(block => KeyValues(block, ':').GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.First().Value))
                    .Where(cpu => cpu.Count > 0)
                    .GroupBy(cpu => cpu.TryGetValue("physical id", out var id) ? id : "")
                    .Select(g => new ManagementObject(new Dictionary<string, object> {
                        ["Name"] = g.First().TryGetValue("model name", out var name) ? name : null,
                    })).ToArray();
            }
            // Any other class, even one WMI knows, gives an empty collection here, where WMI would
            // return that class's instances.
            return Enumerable.Empty<ManagementObject>();
        }

        static string ReadText(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        static IEnumerable<KeyValuePair<string, string>> KeyValues(string text, char separator)
        {
            return (text ?? "").Split('\n')
                .Where(line => line.IndexOf(separator) > 0)
                .Select(line => new KeyValuePair<string, string>(
                    line.Substring(0, line.IndexOf(separator)).Trim(), line.Substring(line.IndexOf(separator) + 1).Trim()));
        }
    }
}
