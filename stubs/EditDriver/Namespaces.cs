// Stands in for the host editor's SDK, which cannot be had. The driver imports these
// namespaces; they hold nothing that the driver calls.
namespace EditDriver
{
	public static class EditDriverInfo { }
}

namespace BradeVel.BaseClasses.EditDriver.Interface
{
	public static class InterfaceInfo { }
}

namespace BradeVel.BaseClasses.EditDriver.App { public static class AppInfo { } }
namespace BradeVel.BaseClasses.EditDriver.Def { public static class DefInfo { } }
namespace BradeVel.BaseClasses.EditDriver.Project { public static class ProjectInfo { } }
namespace BradeVel.BaseClasses.EditDriver.Util { public static class UtilInfo { } }
namespace BradeVel.BaseClasses.EditDriver.Util.Error { public static class ErrorInfo { } }
namespace BradeVel.BaseClasses.EditDriver.TagData.Topdown { public static class TopdownInfo { } }
namespace BradeVel.BaseClasses.EditDriver.TagData.Compare { public static class CompareInfo { } }
namespace BradeVel.BaseClasses.EditDriver.TagData.Control.Base { public static class BaseInfo { } }
namespace BradeVel.Twincat.InfoWrapper { public static class InfoWrapperInfo { } }
namespace ComTools { public static class ComToolsInfo { } }
