/// <summary>
/// Holds one viewer's social profile fields and builds a display name from the first and last names
/// on the first read of FormatName, then caches it.
/// </summary>
public class SocialData {
    public SocialData() { }
    public string ViewerId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Photo { get; set; }
    private string _formatNameCache;
    public string FormatName {
        get {
            if (string.IsNullOrEmpty(_formatNameCache)) {
                _formatNameCache = FirstName + " " + LastName;
                // A name over 20 characters is cut to its first 17 plus "...", giving exactly 20;
                // e.g. a 25-character name keeps 17 of them.
                if (_formatNameCache.Length > 20) {
                    _formatNameCache = _formatNameCache.Remove(17) + "...";
                }
            }
            return _formatNameCache;
        }
    }
}
