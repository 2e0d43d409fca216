// The namespaces whose classes the game's scripts use without importing them.
global using WickedCustomScripts;
global using Buffs.Effect;
