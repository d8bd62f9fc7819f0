/*
 * Each test opens ServidorKactus on a free loopback port, points a KNmRardp at it and logs in as
 * ana, then checks what the client relays. The server echoes input as user@company#program:
 * followed by the arguments joined with "|", so each expected string encodes both the session
 * state and exactly what reached the server. xUnit builds a new instance per test, so every test
 * gets its own host and session, and Dispose closes the client and aborts the host.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusAppServer;
using Xunit;

namespace KNmRardpBD.Tests
{
    public class KNmRardpTests : IDisposable
    {
        string servidor;
        ServiceHost host;
        KNmRardp rardp = new KNmRardp();
        object salida;
        string error;

        public KNmRardpTests()
        {
            // Port 0 makes the system choose a free port; the listener only reveals its number and
            // is stopped before the server opens on it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            this.servidor = "localhost:" + ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            this.host = ServidorKactus.Abrir("net.tcp://" + this.servidor + "/KNmRardpWCF");
            // Every test starts logged in, so echoes begin with "ana@#:" until a company or
            // program is set.
            this.Ingresar("ana");
        }

        public void Dispose()
        {
            this.rardp.Dispose();
            this.host.Abort();
        }

        /// <summary>
        /// The server answers 0 and fills salida, or 1 with error set when the user is empty.
        /// </summary>
        int Ingresar(string usuario)
        {
            this.rardp.Set_Appserver(this.servidor, "KNmRardpWCF");
            return this.rardp.ProgramLogin(new object[] { usuario }, out this.salida, out this.error);
        }

        [Fact]
        public void ProgramLoginIngresaORechaza()
        {
            Assert.Equal(0, this.Ingresar("luis"));
            // Company and program are still unset, and the echoed pDataIN is just the user name.
            Assert.Equal("luis@#:luis", ((object[])this.salida)[0]);
            Assert.Equal(1, this.Ingresar(""));
            Assert.Equal("Usuario no indicado", this.error);
        }

        [Fact]
        public void AS_GetRecordsEnviaParametrosYLosDevuelveVacios()
        {
            int registros;
            object parametros = DBNull.Value;
            object propietario = 5;
            // CommandText null arrives as an empty string (Texto would print null as "null"), and
            // DBNull.Value parameters arrive as a one-element array whose element prints empty,
            // giving Length 1 and an empty field.
            Assert.Equal("ana@#:dspEmpleados|1||1||5", this.rardp.AS_GetRecords("dspEmpleados", 20, out registros, 1, null, ref parametros, ref propietario));
            Assert.Equal(20, registros);
            // The client hands Params back as "" even though the server leaves it unchanged, as
            // the second call checks again.
            Assert.Equal("", parametros);
            parametros = new object[] { "a", 2 };
            // An array is sent element by element: Length 2, printed "a,2" by Texto's comma join.
            Assert.Equal("ana@#:dspEmpleados|0|WHERE x|2|a,2|5", this.rardp.AS_GetRecords("dspEmpleados", 1, out registros, 0, "WHERE x", ref parametros, ref propietario));
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_ApplyUpdatesDevuelveErroresYDatosDelPropietario()
        {
            int errores;
            object propietario = "p";
            // The server returns null, which the client gives back as DBNull.Value, and ErrorCount
            // echoes MaxErrors.
            Assert.Equal(DBNull.Value, this.rardp.AS_ApplyUpdates("dspEmpleados", "delta", 3, out errores, ref propietario));
            Assert.Equal(3, errores);
            Assert.Equal("ana@#:dspEmpleados|delta|p", propietario);
        }

        [Fact]
        public void LlamadasDelProveedor()
        {
            // DBNull.Value as Data also reaches the server as one empty element, so Data.Length is
            // 1.
            Assert.Equal("ana@#:dspA|1|", this.rardp.AS_DataRequest("dspA", DBNull.Value));
            Assert.Equal("ana@#:dspA|2|x,y", this.rardp.AS_DataRequest("dspA", new object[] { "x", "y" }));
            object propietario = "p";
            Assert.Equal("ana@#:dspB|p", this.rardp.AS_GetParams("dspB", ref propietario));
            Assert.Equal("ana@#:dspC|fila|2|p", this.rardp.AS_RowRequest("dspC", "fila", 2, ref propietario));
            // The session keeps each provider name once, in first-use order, so dspA used twice
            // lists once, and dspD, used afterwards, is absent.
            Assert.Equal("dspA,dspB,dspC", this.rardp.AS_GetProviderNames());
            object parametros = "par";
            this.rardp.AS_Execute("dspD", "UPDATE t", ref parametros, ref propietario);
            Assert.Equal("ana@#:dspD|UPDATE t|par", parametros);
            // OwnerData is echoed alone, with no provider name.
            Assert.Equal("ana@#:p", propietario);
        }

        [Fact]
        public void GenericYFechaDelServidor()
        {
            Assert.Equal(2, this.rardp.Generic(new object[] { "a", 1 }, out this.salida));
            Assert.Equal("ana@#:2|a,1", ((object[])this.salida)[0]);
            // As in AS_DataRequest, DBNull.Value arrives as a one-element array, so the server
            // returns 1.
            Assert.Equal(1, this.rardp.Generic(DBNull.Value, out this.salida));
            Assert.Equal("ana@#:1|", ((object[])this.salida)[0]);
            // The server reads DateTime.Now on the same machine, so a one-minute window is enough.
            Assert.InRange(this.rardp.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void LlamadasKactusLleganAlServidor()
        {
            // These set company and program in the server session, which then appear after "@" and
            // "#" in every echo.
            this.rardp.AsignaEmpresa(new object[] { "E01" });
            this.rardp.ActualizarSalidas("NM001");
            this.rardp.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "par", "A", "ana", out this.salida);
            Assert.Equal("ana@E01#NM001:NM001,NM002|par|A|ana", ((object[])this.salida)[0]);
            Assert.Equal(3, this.rardp.GenerarRMT(new object[] { 1, 2, 3 }));
            Assert.Equal(0, this.rardp.EjecutarSQL(new object[] { "SELECT 1" }, out this.salida, out this.error));
            Assert.Equal("ana@E01#NM001:SELECT 1", ((object[])this.salida)[0]);
            Assert.Equal(0, this.rardp.Localizacion(new object[] { "es" }, out this.salida, out this.error));
            Assert.Equal("ana@E01#NM001:es", ((object[])this.salida)[0]);
        }

        [Fact]
        public void FallaDelServidorLlegaComoCOMException()
        {
            object propietario = null;
            // The server's FaultException for an empty provider name reaches the caller as a
            // COMException carrying the fault's message.
            COMException ex = Assert.Throws<COMException>(() => this.rardp.AS_GetParams("", ref propietario));
            Assert.Equal("Proveedor no indicado", ex.Message);
        }

        [Fact]
        public void ReconectaConElMismoUsuario()
        {
            // Reopening the host starts a new server session where only ProgramLogin sets the
            // user, so the "ana" echo shows the client logged in again with its last user, while
            // company and program come back empty.
            this.host.Abort();
            this.host = ServidorKactus.Abrir("net.tcp://" + this.servidor + "/KNmRardpWCF");
            Assert.Equal(0, this.rardp.EjecutarSQL(new object[] { "SELECT 1" }, out this.salida, out this.error));
            Assert.Equal("ana@#:SELECT 1", ((object[])this.salida)[0]);
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            // After Dispose, any call is expected to throw a COMException.
            this.rardp.Dispose();
            Assert.Throws<COMException>(() => this.rardp.BuscarFechaServidor());
        }
    }
}
