// Namespaces that 004 and 008 import and use nothing from; declared so that their using lines stand.
namespace ZenbeFen.Frameworks.Configuration { }
namespace ZenbeFen.Frameworks.GenericUI.Data.Commands { }
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.DtmServiceProvider { }
