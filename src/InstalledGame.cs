/*
 * Records an installed game's name, md5, version and game ids, converts it to and from a
 * hashtable, and derives its install folder from the md5.
 */
using System.Collections;
using System.IO;

public class InstalledGame
{
    public string name = string.Empty;
    public string md5 = string.Empty;
    public int version = 0;
    public bool needUpdate = false;

    public ArrayList gameID = new ArrayList();
    public InstalledGame()
    { }

    public InstalledGame(Hashtable t)
    {
        MyUtility.HashTableWrapper hash = new MyUtility.HashTableWrapper(t);
        name = hash.GetValue<string>("name", string.Empty);
        md5 = hash.GetValue<string>("md5", string.Empty);
        version = hash.GetValue<int>("version", 0);
        // Defaults to null, so a game built from a hashtable without gameids has no list, unlike
        // the empty one from the plain constructor.
        gameID = hash.GetValue<ArrayList>("gameids", null);
    }

    /// <summary>
    /// With md5 "abc" this is gameDataPath combined with "GameInstall/abc". An empty md5 gives an
    /// empty path.
    /// </summary>
    public string path
    {
        get
        {
            if (string.IsNullOrEmpty(md5))
                return string.Empty;
            return Path.Combine(BrarezaSetting.gameDataPath, "GameInstall/" + md5);
        }
    }

    /// <summary>
    /// path is written out, but the hashtable constructor does not read it back, and needUpdate is
    /// not written.
    /// </summary>
    public Hashtable ToHashtable()
    {
        return new Hashtable()
        {
            {"name", name},
            {"md5", md5},
            {"path", path},
            {"version", version},
            {"gameids", gameID}
        };
    }

    public override string ToString()
    {
        return string.Format("[InstalledGame name={0}, md5={1}, path={2}, version={3}]", name, md5, path, version.ToString());
    }
}
