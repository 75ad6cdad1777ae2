// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): a dictionary of
// values by key, printed as Foundation prints it ({ key = "value"; }).
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
    public partial class NSDictionary : NSObject
    {
        readonly Dictionary<string, object> values;

        public NSDictionary()
            : this(new Dictionary<string, object>())
        {
        }

        public NSDictionary(Dictionary<string, object> values)
        {
            this.values = values;
        }

        public override string ToString() =>
            "{" + string.Concat(values.Select(v => "\n    " + v.Key + " = " + (v.Value is string ? "\"" + v.Value + "\"" : v.Value) + ";")) + "\n}";
    }
}
