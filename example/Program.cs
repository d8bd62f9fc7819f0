/*
 * Connects to the application server named on the command line (address, service, user and SQL
 * statement, in that order), logs in, prints the server date, runs the statement and fetches
 * records from the dspEmpleados provider. It disposes the connection before either return.
 */
using System;
using KNmRardpBD;

namespace Example
{
    // Hace la parte de un cliente Delphi Midas.
    // Uso: mono Example.exe SERVIDOR:PUERTO SERVICIO USUARIO "SENTENCIA SQL"
    class Program
    {
        static void Main(string[] args)
        {
            KNmRardp servidor = new KNmRardp();
            servidor.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            // A result of 1 means the login was refused: the reason is in error, and datos is not
            // read.
            if (servidor.ProgramLogin(new object[] { args[2] }, out datos, out error) == 1)
            {
                Console.WriteLine("Ingreso rechazado: " + error);
                servidor.Dispose();
                return;
            }
            Console.WriteLine("Ingreso: " + ((object[])datos)[0]);
            Console.WriteLine("Fecha del servidor: " + servidor.BuscarFechaServidor());
            int resultado = servidor.EjecutarSQL(new object[] { args[3] }, out datos, out error);
            Console.WriteLine("EjecutarSQL: " + resultado + " " + ((object[])datos)[0] + error);
            int registros;
            object parametros = DBNull.Value;
            object propietario = null;
            // The record count the server reports goes to registros, and parametros and
            // propietario are passed by ref, so the call may replace them.
            object datosProveedor = servidor.AS_GetRecords("dspEmpleados", -1, out registros, 0, null, ref parametros, ref propietario);
            Console.WriteLine("AS_GetRecords: " + datosProveedor + " (" + registros + ")");
            servidor.Dispose();
        }
    }
}
