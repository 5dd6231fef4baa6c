/*
 * Tags enum fields with a major and minor version and reads the tag back by reflection, and
 * IsAtLeastVersion compares it with a required version.
 */
using System;
using System.Linq;
using System.Reflection;

namespace  MIROVIA.SView.Base.Version
{
    [AttributeUsage(AttributeTargets.Field)]
    public class VersionAttribute : Attribute
    {
        private readonly int major;
        private readonly int minor;

        public VersionAttribute(int major, int minor)
        {
            this.major = major;
            this.minor = minor;
        }

        public int Major { get { return major; } }
        public int Minor { get { return minor; } }

        public bool IsAtLeastVersion(int major, int minor)
        {
            // Minor counts only when the majors match: for a 3.2 tag, (3, 1) gives true, (3, 3)
            // gives false and (2, 9) gives true.
            if (this.major == major) return this.major >= major && this.minor >= minor;
            return this.major >= major;
        }

        public static VersionAttribute GetVersionAttribute(System.Enum enumeration)
        {
            // Single throws when ToString names no single field, for example an undefined or
            // combined flags value.
            return enumeration.GetType().GetMember(enumeration.ToString()).Single().
                GetCustomAttributes(typeof(VersionAttribute), false).OfType<VersionAttribute>().FirstOrDefault();
        }
    }
}
