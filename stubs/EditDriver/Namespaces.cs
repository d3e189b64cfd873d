// Stands in for the host editor's SDK, which cannot be had. The driver imports these
// namespaces; nothing in them is called yet.
namespace EditDriver
{
	public static class EditDriverInfo { }
}

namespace BradeVel.BaseClasses.EditDriver.Interface
{
	public static class InterfaceInfo { }
}
