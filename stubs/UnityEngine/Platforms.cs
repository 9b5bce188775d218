// Stand-in for Unity's platform namespaces that the scripts only import (UnityEngine.iOS, UnityEngine.SocialPlatforms).
namespace UnityEngine.iOS { public enum DeviceGeneration { Unknown } }
namespace UnityEngine.SocialPlatforms { public enum UserState { Online, Offline } }
