// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using System.Collections.Generic;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Plugin.Addin;

namespace com.quavanex.alsavel.codegen.Infra
{
    // The services the host gives a document opened from a file; null for any other service.
    public class VSDServiceProvider : VSDIEngineServiceProvider
    {
        private Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public VSDServiceProvider(string iFileName)
        {
            VSDDocumentInfo documentInfo = new VSDDocumentInfo(iFileName);
            VSDDocumentHandler documentHandler = new VSDDocumentHandler(documentInfo.FileName);
            AddService(typeof(VSDIEngineDocumentInfo), documentInfo);
            AddService(typeof(VSDIEngineV5WorkspaceInfo), documentInfo);
            AddService(typeof(VSDIEngineDocumentHandler), documentHandler);
            AddService(typeof(VSDIEngineEditorController), new VSDEditorController(documentHandler));
            AddService(typeof(VSDIMessaging), new VSDMessagingService());
            AddService(typeof(VSDICustoSwitcherService), new VSDCustoSwitcherService());
        }

        public void AddService(Type iServiceType, object iService)
        {
            _services[iServiceType] = iService;
        }

        public object GetVSDService(Type iServiceType)
        {
            object service;
            return _services.TryGetValue(iServiceType, out service) ? service : null;
        }
    }
}
