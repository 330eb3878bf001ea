// Stand-in for the DevExpress XtraReports engine, which no package registry serves. It holds only
// the members that the reporting library calls: a report with its bands, controls, parameters and
// data source. It renders nothing.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : Collection<Parameter>
    {
        /// <summary>
        /// Null when the report holds no parameter of that name.
        /// </summary>
        public Parameter this[string name] => this.FirstOrDefault(p => p.Name == name);

        public void AddRange(Parameter[] parameters)
        {
            foreach (Parameter parameter in parameters)
                Add(parameter);
        }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public Collection<XRControl> Controls { get; } = new Collection<XRControl>();

        /// <summary>
        /// Looks through the child controls, and with recursive through theirs too; null when none
        /// has that name.
        /// </summary>
        public XRControl FindControl(string name, bool recursive)
        {
            foreach (XRControl control in Controls)
            {
                if (control.Name == name)
                    return control;
                XRControl found = recursive ? control.FindControl(name, true) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Band : XRControl
    {
        public float HeightF { get; set; }
    }

    public class TopMarginBand : Band { }

    public class DetailBand : Band { }

    public class BottomMarginBand : Band { }

    public class BandCollection : Collection<Band>
    {
        /// <summary>
        /// Null when the report holds no band of that name.
        /// </summary>
        public Band this[string name] => this.FirstOrDefault(b => b.Name == name);

        public void AddRange(Band[] bands)
        {
            foreach (Band band in bands)
                Add(band);
        }
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }

    public class XtraReport : XRControl, ISupportInitialize
    {
        public BandCollection Bands { get; } = new BandCollection();
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public object DataSource { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// The bands are the report's controls, so a search starts at them.
        /// </summary>
        public new XRControl FindControl(string name, bool recursive)
        {
            foreach (Band band in Bands)
            {
                if (band.Name == name)
                    return band;
                XRControl found = band.FindControl(name, recursive);
                if (found != null)
                    return found;
            }
            return null;
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}
