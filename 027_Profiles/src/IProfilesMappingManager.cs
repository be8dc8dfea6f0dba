namespace Profiles.Interfaces
{
    /// <summary>
    /// Maps a profile and its account to the folder that holds the profile's files.
    /// </summary>
    public interface IProfilesMappingManager
    {
        string GetProfileDirName(string profileHash, string accountHash);
    }
}
