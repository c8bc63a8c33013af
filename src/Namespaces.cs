// Namespaces the game's files import with `using` but take nothing from; declaring them in this
// project is enough for the `using` directives to resolve.

// Imported by Cliff.cs and Lava.cs.
namespace Data { }

// Imported by Dialogs.cs.
namespace DataLogic { }

// Imported by MainControl.6.cs.
namespace Utilis { }

// Imported by MainControl.4.cs.
namespace SK.Utility { }

// Imported by MainControl.3.cs (the game's own, not UnityEngine.Purchasing).
namespace Purchasing { }
