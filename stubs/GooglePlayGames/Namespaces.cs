// Stand-in for the Google Play Games plug-in's namespaces that the scripts import.
namespace GooglePlayGames.BasicApi { public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly } }
namespace GooglePlayGames.OurUtils { public static class Logger { } }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Participant { } }
namespace GooglePlayGames.BasicApi.SavedGame { public interface ISavedGameMetadata { } }
