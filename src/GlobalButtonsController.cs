using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GlobalButtonsController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        // Every button carrying this component plays the shared click sound.
        button.onClick.AddListener(SoundManager.Instance.ButtonSound);
    }
}
