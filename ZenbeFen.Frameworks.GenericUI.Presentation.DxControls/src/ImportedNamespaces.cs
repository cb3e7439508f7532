// Namespaces that the presentation layer imports and uses nothing from; declared so that their
// using lines stand.
namespace ZenbeFen.Frameworks.Configuration { }
namespace ZenbeFen.Frameworks.GenericUI.Data.Commands { }
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.DtmServiceProvider { }
