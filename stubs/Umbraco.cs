// Stand-in for Umbraco 7 (UmbracoCms.Core), which no registry here serves. The user controls
// name these namespaces in using directives but use none of their types, so they are declared
// empty.
namespace Umbraco.Web { }
namespace Umbraco.Core.Models { }
namespace Umbraco.Core.IO { }
