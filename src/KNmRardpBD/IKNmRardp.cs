/*
 * Declares the COM-visible interface, with a fixed GUID, that KNmRardp implements for COM clients.
 * Parameters are plain object so clients can pass variants; the implementation casts or wraps them
 * into the object[] arrays the WCF contract expects.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using System.ServiceModel;

namespace KNmRardpBD
{
    [ComVisible(true)]
    [Guid("5B74ABFA-EB44-406B-8C94-3C8C83B8911E")]
    public interface IKNmRardp
    {
        /// <summary>
        /// Call this first: it creates the channel that every other operation uses.
        /// </summary>
        void Set_Appserver(string servidor, string servicio);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Localizacion(object pDataIn, out object pDataOut, out string pStError);
    }
}
