// Stand-in for the namespaces of Spine's uGUI runtime (spineuGUI) and of SimpleFramework: the scripts import them
// (LevelUpAnimMain.cs, ShowResultInfo.cs) but use no type of them, so only the namespaces are declared.
// Game.csproj compiles this file too: an empty namespace exists only inside its own compilation.
namespace spineuGUI { }
namespace SimpleFramework { }
