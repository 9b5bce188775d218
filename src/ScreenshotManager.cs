using UnityEngine;
using UnityEngine.UI;					//For accessing UI elements

/// <summary>
/// Holds only inspector fields here; nothing in this class reads them.
/// </summary>
public class ScreenshotManager : MonoBehaviour
{
	public string device;
	public string fileName;
	string directory;
}
