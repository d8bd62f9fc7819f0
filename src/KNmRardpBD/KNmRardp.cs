/*
 * Adapts COM callers to a session-based WCF service. Each operation turns COM variants into the
 * object[] arrays the IKNmRardpWCF contract needs, calls the matching method on the channel, and
 * rethrows most failures as COMException. Set_Appserver must run first to build the channel.
 * ProgramLogin should run next, and its input is kept in a field. On a CommunicationException or
 * TimeoutException, some operations call InicializaServer, which rebuilds the channel from the
 * stored server and service, replays that login, and then retries the call once. Other operations
 * only report the error. Dispose ends the channel by aborting or closing it.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using KNmRardpBD.ServiceReference;

namespace KNmRardpBD
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("79BC66B8-33EA-49E2-8BB8-82CFF1A5D722")]
    [ProgId("KNmRardpBD.KNmRardp")]
    public class KNmRardp : IKNmRardp, IAppServer, IDisposable
    {
        /// <summary>
        /// Fixed user-facing text appended after the exception type name when a communication or
        /// timeout failure is reported instead of the exception's own message.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Null until Set_Appserver runs. Any call made before that throws NullReferenceException,
        /// which the general catch turns into a COMException whose text starts with
        /// "System.NullReferenceException".
        /// </summary>
        IKNmRardpWCF com;

        /// <summary>
        /// Last login input, replayed by InicializaServer. The replay writes its outputs into
        /// g_data_out and g_Txterror, and nothing in this class reads those outputs except the
        /// error check.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Set by Set_Appserver so that InicializaServer can rebuild the same channel.
        /// </summary>
        string g_servidor;
        string g_servicio;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its catch must stay first.
            // Otherwise a fault sent by the server would trigger a reconnect and a second attempt.
            // An exception thrown by the retry inside a catch block is not handled by the sibling
            // catches and reaches the caller as is.
            try
            {
                object result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    // A null result is returned as DBNull.Value so the COM caller receives a null
                    // variant.
                    return DBNull.Value;
                }
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {              
                this.InicializaServer();
                object result2 = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result2 == null)
                {
                    return DBNull.Value;
                }
                return result2;
            }
            catch (TimeoutException)
            {                
                this.InicializaServer();
                object result3 = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result3 == null)
                {
                    return DBNull.Value;
                }
                return result3;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // Normalizes the inputs before the call. A null CommandText becomes "". A DBNull
            // Params becomes "" and is then wrapped, giving {""}. A scalar such as 5 becomes {5},
            // and an object[] is passed through unchanged.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }
            object[] array;
            if (Params is object[])
            {
                array = (object[])Params;
            }
            else
            {
                array = new object[]
                {
                    Params
                };
            }
            try
            {
                object result = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                // Params is reset to "" after each call, so the array the server may return
                // through ref never reaches the COM caller.
                Params = "";
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {             
                this.InicializaServer();
                object result2 = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return result2;
            }
            catch (TimeoutException)
            {                
                this.InicializaServer();
                object result3 = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref array, ref OwnerData);
                Params = "";
                return result3;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            // Data must be DBNull or object[]. This cast happens before the try, so any other type
            // throws InvalidCastException directly instead of a COMException.
            object[] array;
            if (!(Data is DBNull))
            {
                array = (object[])Data;
            }
            else
            {
                array = new object[]
                {
                    ""
                };
            }
            try
            {
                return this.com.AS_DataRequest(ProviderName, array);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {                
                this.InicializaServer();
                return this.com.AS_DataRequest(ProviderName, array);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {                
                this.InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {               
                this.InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {                
                this.InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        /// <summary>
        /// No reconnect at all. Communication failures keep their own message, with no type name
        /// added.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex2)
            {
                throw new COMException(ex2.GetType().FullName + this.Message);
            }
            catch (Exception ex3)
            {
                throw new COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel and logs in again with the stored data. Only a login result of 1
        /// stops the caller's retry with the server's error text. ProgramLogin returns 0 on
        /// communication or timeout failures, so in those cases the retry still goes ahead on the
        /// new channel.
        /// </summary>
        private void InicializaServer()
        {          
            this.Set_Appserver(g_servidor, g_servicio);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Replaces the channel with a new one each time it is called. The stored server and
        /// service are what InicializaServer reuses.
        /// </summary>
        public void Set_Appserver(string servidor, string servicio)
        {
            g_servidor = servidor;
            g_servicio = servicio;
            this.com = new ServiceWrapper<IKNmRardpWCF>(servidor, servicio).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call so that a later reconnect can replay this login even if
                // this attempt fails.
                this.g_data_in = p_data_in;
                object[] array;
                int result = this.com.ProgramLogin((object[])p_data_in, out array, out p_txtError);
                p_data_out = array;
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                // Communication and timeout failures are not thrown here. They come back as result
                // 0, with a boxed 0 in p_data_out and the exception message in p_txtError.
                p_data_out = 0;
                p_txtError = communicationException.Message;
                return 0;
            }
            catch (TimeoutException timeoutException)
            {
                p_data_out = 0;
                p_txtError = timeoutException.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] array;
            // A DBNull input is sent as {""}. Any other value must already be object[].
            if (pDataIN is DBNull)
            {
                array = new object[1];
                array[0] = "";
            }
            else
            {
                array = (object[])pDataIN;
            }
            try
            {
                object[] array2;
                int result = this.com.Generic(array, out array2);
                pDataOUT = array2;
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                // No retry. The COM error text is the exception's full type name followed directly
                // by the fixed message.
                throw new COMException(communicationException.GetType().FullName + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                // This method and the ones below it separate the type name from the message with
                // two spaces, whereas the AS_ methods use no separator.
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] array;
                // The cast is inside the try, so a non-array argument surfaces as a COMException
                // beginning with "System.InvalidCastException".
                this.com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out array);
                pDataOUT = array;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The server's integer result is returned unchanged.
                return this.com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                this.com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] array;
            // result is declared outside the try so that the catch blocks can reuse it for the
            // single retry.
            int result;
            try
            {
                result = this.com.EjecutarSQL((object[])pDataIN, out array, out pStError);
                pDataOUT = array;
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException)
            {             
                // Reconnects and re-sends the same pDataIN. Exceptions from this second attempt
                // are not wrapped and reach the caller unchanged.
                this.InicializaServer();
                result = this.com.EjecutarSQL((object[])pDataIN, out array, out pStError);
                pDataOUT = array;
                return result;
            }
            catch (TimeoutException)
            {          
                this.InicializaServer();
                result = this.com.EjecutarSQL((object[])pDataIN, out array, out pStError);
                pDataOUT = array;
                return result;
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public int Localizacion(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] array;
                // No reconnect. Every failure becomes a COMException.
                int result = this.com.Localizacion((object[])pDataIn, out array, out pStError);
                pDataOut = array;
                return result;
            }
            catch (FaultException faultException)
            {
                throw new COMException(faultException.Message);
            }
            catch (CommunicationException communicationException)
            {
                throw new COMException(communicationException.GetType().FullName + "  " + this.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + this.Message);
            }
            catch (Exception ex2)
            {
                throw new COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        public void Dispose()
        {
            // Nothing to release if Set_Appserver never ran. The casts assume the channel object
            // also implements IClientChannel.
            if (this.com != null)
            {
                // A faulted channel cannot be closed gracefully, because Close would throw. Abort
                // releases it immediately instead.
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                    return;
                }
                ((IClientChannel)this.com).Close();
            }
        }
    }
}
