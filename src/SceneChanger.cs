/*
 * Uses a black sprite and DOTween. On Awake the sprite fades from opaque to clear and is then
 * hidden, and ChangeScene fades it back to opaque before loading a scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SceneChanger : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer fadeToBlackSprite;

    [SerializeField]
    private float fadeToBlackTime = 1f;

    private void Awake()
    {
        fadeToBlackSprite.gameObject.SetActive(true);
        fadeToBlackSprite.color = new Color(0f,0f,0f,1f);

        fadeToBlackSprite.DOFade(0, fadeToBlackTime + 0.5f).OnComplete(() =>
        {
            fadeToBlackSprite.gameObject.SetActive(false);
        });
    }

    public void ChangeScene(int sceneIndex)
    {
        // The sprite must be reactivated because Awake's fade hides it when done.
        fadeToBlackSprite.gameObject.SetActive(true);
        fadeToBlackSprite.DOFade(1, fadeToBlackTime).OnComplete(() =>
        {
            SceneManager.LoadScene(sceneIndex);
            
        });
    }
}
