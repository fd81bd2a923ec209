// Stand-in for the Unity engine and outside assets: namespaces the scripts import and never use (ads, social, Facebook, HOTween, TerrainToMesh).
namespace UnityEngine.Advertisements { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.SocialPlatforms.Impl { }
namespace Facebook.Unity { }
namespace Holoville.HOTween { }
namespace VacuumShaders.TerrainToMesh { }
