// Stand-in for the ERP system's CREDITMAX codeunit SOAP web service, which can't be had here.
// It listens where the CREDITMAX URL setting points, answers RemoveBlockAndSetReady,
// RemoveReadyAndSetBlock and RemoveBlock with return_value true, and does their work on
// EW$Salgsordre in the Lanmenex database named by LanmenexConnectionString. It checks no
// credentials.
namespace CreditMaxService
{
    using System;
    using System.Configuration;
    using System.Data.SqlServerCe;
    using System.Linq;
    using System.Net;
    using System.Security;
    using System.Text;
    using System.Xml.Linq;

    static class Program
    {
        const string Fault = "Du kan ikke genåbne ordren.";
        static string connectionString;

        static void Main()
        {
            var settings = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/DebtorCreditMax.Data.Properties.Settings");
            connectionString = settings.Settings.Get("LanmenexConnectionString").Value.ValueXml.InnerText;
            var listener = new HttpListener();
            listener.Prefixes.Add(settings.Settings.Get("DebtorCreditMax_Data_CreditMaxWs_CREDITMAX").Value.ValueXml.InnerText + "/");
            listener.Start();
            Console.WriteLine("CREDITMAX stand-in listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                try
                {
                    XElement call = XDocument.Load(context.Request.InputStream).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
                    Perform(call.Name.LocalName, (int)call.Elements().First());
                    body = string.Format("<{0}_Result xmlns=\"{1}\"><return_value>true</return_value></{0}_Result>", call.Name.LocalName, call.Name.NamespaceName);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
                }
                byte[] answer = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        static void Perform(string operation, int orderNo)
        {
            using (var connection = new SqlCeConnection(connectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                var parameter = command.CreateParameter();
                parameter.ParameterName = "orderno";
                parameter.Value = orderNo;
                command.Parameters.Add(parameter);
                command.CommandText = "SELECT Klar, Blokeret FROM EW$Salgsordre WHERE Nummer = @orderno";
                bool ready, blocked;
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        throw new Exception("Salgsordre " + orderNo + " findes ikke.");
                    ready = reader.GetBoolean(0);
                    blocked = reader.GetBoolean(1);
                }
                switch (operation)
                {
                    case "RemoveBlockAndSetReady":
                        command.CommandText = "UPDATE EW$Salgsordre SET Klar = true, Blokeret = false WHERE Nummer = @orderno";
                        break;
                    case "RemoveReadyAndSetBlock":
                        if (!ready)
                            throw new Exception(Fault);
                        command.CommandText = "UPDATE EW$Salgsordre SET Klar = false, Blokeret = true WHERE Nummer = @orderno";
                        break;
                    case "RemoveBlock":
                        if (!blocked)
                            throw new Exception(Fault);
                        command.CommandText = "UPDATE EW$Salgsordre SET Blokeret = false WHERE Nummer = @orderno";
                        break;
                    default:
                        throw new Exception("Unknown operation " + operation + ".");
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
