namespace KNmRardpBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmRardpWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKNmRardpWCF
    {
        #region IKNmRardpWCF
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmRardpWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmRardpWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmRardpWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmRardpWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_GetParams", ReplyAction="http://kactus/IKNmRardpWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmRardpWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AS_Execute", ReplyAction="http://kactus/IKNmRardpWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/ProgramLogin", ReplyAction="http://kactus/IKNmRardpWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/Generic", ReplyAction="http://kactus/IKNmRardpWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmRardpWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmRardpWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmRardpWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/GenerarRMT", ReplyAction="http://kactus/IKNmRardpWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmRardpWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmRardpWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRardpWCF/Localizacion", ReplyAction="http://kactus/IKNmRardpWCF/LocalizacionResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Localizacion(object[] pDataIn, out object[] pDataOut, out string pStError);
        #endregion
    }
}
