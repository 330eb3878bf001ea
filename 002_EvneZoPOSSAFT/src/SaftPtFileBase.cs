/*
 * Checks an XML file against a schema held in a string and records the problems it finds. Each
 * error message goes to the injected log service and is also appended to ValidationsErrors, while
 * warnings are only logged. The stored period runs from the given begin date to the end of the
 * given end date's day.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using EvneZo.POS.SAFT.Interfaces;

namespace EvneZo.POS.SAFT
{
    public class SaftPtFileBase
    {
        private readonly ILogService log;

        public StringBuilder ValidationsErrors { get; set; }

        protected bool ErrorFound { get; set; }

        protected int SchemaErrorsCount = 0;

        protected DateTime beginDate;
        protected DateTime endDate;

        public SaftPtFileBase(System.DateTime beginDate, System.DateTime endDate, ILogService log)
        {
            this.log = log;
            this.beginDate = beginDate;
            // The time is moved to 23:59:59 so the period takes in the whole last day; an end date
            // at noon becomes 23:59:59 on that same day.
            this.endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
            ValidationsErrors = new StringBuilder();
        }

        protected void AddError(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                log.Log(message);
                ValidationsErrors.AppendLine(message);
            }
        }

        /// <summary>
        /// Exceptions are only logged and are not appended to ValidationsErrors.
        /// </summary>
        protected void AddError(Exception message)
        {
            if (message != null)
            {
                log.Log(message);
            }
        }

        protected void AddInfo(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                log.Log(message);
            }
        }

        protected void ValidateXml(string auditFile, string xsd)
        {
            try
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(null, XmlReader.Create(new StringReader(xsd)));

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas.Add(schemas);
                settings.ValidationType = ValidationType.Schema;

                using XmlReader xmlreader = XmlReader.Create(auditFile, settings);

                XmlDocument doc = new XmlDocument();
                // The reader validates while loading, so a schema error found here throws and goes
                // to the catch below, which skips the second pass.
                doc.Load(xmlreader);

                ValidationEventHandler eventHandler = new ValidationEventHandler(ValidationEventHandler);
                doc.Validate(eventHandler);
            }
            catch (Exception ex)
            {
                // Each caught exception adds one to the count, on top of any errors the handler
                // has already counted.
                SchemaErrorsCount++;
                AddError(string.Format("Erro dados: {0}", ex.Message));
            }
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Warnings are logged but not counted, so SchemaErrorsCount reflects errors only.
            switch (e.Severity)
            {
                case XmlSeverityType.Error:
                    AddError(string.Format("Erro dados: {0}", e.Message));
                    SchemaErrorsCount++;
                    break;
                case XmlSeverityType.Warning:
                    AddInfo(string.Format("Warning {0}", e.Message));
                    break;
            }
        }
    }
}
