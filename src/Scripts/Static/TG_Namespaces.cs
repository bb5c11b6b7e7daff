// Namespaces that the game's using lines name and nothing declares types in.
namespace TG.SerializableDictionary { }
namespace TG_SaveData { }
namespace jalrora.platform { }
namespace VelnoDex.BaristaLife { }
namespace _Project.Scripts.ScriptableObject.CharacterProfile { }
