/*
 * On start, deletes every file and folder under the persistent data path, recursively and
 * including the folder itself, then quits the application.
 */
using UnityEngine;
using System.IO;

public class Uninstall : MonoBehaviour {

	// Use this for initialization
	void Start () {
        deleteTree(Application.persistentDataPath);
        Application.Quit();
	}

    void deleteTree(string dir) {
        string[] files = Directory.GetFiles(dir);
        string[] dirs = Directory.GetDirectories(dir);
        
        foreach (string file in files) {
            File.Delete(file);
        }

        foreach (string subdir in dirs) {
            deleteTree(subdir);
        }

        Directory.Delete(dir);
    }
}
