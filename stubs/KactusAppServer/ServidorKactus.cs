// Stand-in for the Kactus application server, the maker's WCF service behind IKNmRardpWCF: not the real server.
// Each answer is made from the call's input and the session's state (user, company, program), so that
// KNmRardpBD can be run and tested against it. Use: mono KactusAppServer.exe PORT SERVICE
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmRardpBD.ServiceReference;

namespace KactusAppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IKNmRardpWCF
    {
        string usuario;
        string empresa;
        string programa;
        List<string> proveedores = new List<string>();

        public static void Main(string[] args)
        {
            ServiceHost host = Abrir("net.tcp://localhost:" + args[0] + "/" + args[1]);
            Console.WriteLine("Servidor Kactus escuchando en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Abrir(string direccion)
        {
            ServiceHost host = new ServiceHost(typeof(ServidorKactus));
            host.AddServiceEndpoint(typeof(IKNmRardpWCF), new NetTcpBinding(SecurityMode.Transport), direccion);
            host.Open();
            return host;
        }

        string Eco(params object[] partes)
        {
            return this.usuario + "@" + this.empresa + "#" + this.programa + ":" + string.Join("|", partes.Select(Texto));
        }

        static string Texto(object valor)
        {
            return valor is object[] ? string.Join(",", ((object[])valor).Select(Texto)) : Convert.ToString(valor ?? "null");
        }

        string Proveedor(string ProviderName)
        {
            if (string.IsNullOrEmpty(ProviderName))
            {
                throw new FaultException("Proveedor no indicado");
            }
            if (!this.proveedores.Contains(ProviderName))
            {
                this.proveedores.Add(ProviderName);
            }
            return ProviderName;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ErrorCount = MaxErrors;
            OwnerData = this.Eco(this.Proveedor(ProviderName), Delta, OwnerData);
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Count;
            return this.Eco(this.Proveedor(ProviderName), Options, CommandText, Params.Length, Params, OwnerData);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return this.Eco(this.Proveedor(ProviderName), Data.Length, Data);
        }

        public object AS_GetProviderNames()
        {
            return string.Join(",", this.proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return this.Eco(this.Proveedor(ProviderName), OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return this.Eco(this.Proveedor(ProviderName), Row, RequestType, OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = this.Eco(this.Proveedor(ProviderName), CommandText, Params);
            OwnerData = this.Eco(OwnerData);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "";
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pStError = "Usuario no indicado";
                return 1;
            }
            this.usuario = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { this.Eco(pDataIN) };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { this.Eco(pDataIN.Length, pDataIN) };
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            this.programa = pStCodProg;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = new object[] { this.Eco(pArrPrograma, pStParams, pStTipUsua, pStCodUsua) };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            this.empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return this.Localizacion(pDataIN, out pDataOUT, out pStError);
        }

        public int Localizacion(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            pDataOut = new object[] { this.Eco(pDataIn) };
            pStError = "";
            return 0;
        }
    }
}
