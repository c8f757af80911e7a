/*
 * Renders a 640x640 share picture of the copter with score, level and mode text. Setting TakeShot
 * makes LateUpdate place ShotCamera near the copter and fill the text meshes. It then renders once
 * into the camera's target texture with FrontLayer shown and copies the pixels into
 * _imageOverview, which GetTexture returns. ShotCamera and FrontLayer are switched off again after
 * each shot.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderShareImage : MonoBehaviour
{
    public static RenderShareImage Instance { get; private set; }
    public GameObject FrontLayer;
    public Camera ShotCamera;
    public Camera MainCamera;
    public Transform CopterTransform;
    public TextMesh ScoreText;
    public TextMesh LevelText;
    public TextMesh ComboText;
    public TextMesh LevelNameText;
    public RenderTexture TempTexture;
    public bool TakeShot;
    private Texture2D _imageOverview;
    private Rect _rect;

    private void Start()
    {
        Instance = this;

        FrontLayer.SetActive(false);

        // In the editor a preset TempTexture is used; otherwise a 640x640 ARGB32 texture with 2x
        // antialiasing is created.
        if (TempTexture != null && Application.isEditor)
        {
            ShotCamera.targetTexture = TempTexture;
        }
        else
        {
            var renTex = new RenderTexture(640, 640, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default) { antiAliasing = 2 };
            renTex.Create();
            ShotCamera.targetTexture = renTex;
        }

        // The read rect and the texture take the target's size, so ReadPixels copies the full
        // render.
        _rect = new Rect(0, 0, ShotCamera.targetTexture.width, ShotCamera.targetTexture.height);
        _imageOverview = new Texture2D(ShotCamera.targetTexture.width, ShotCamera.targetTexture.height, TextureFormat.RGB24, false);
    }

    private void MakeShot()
    {
        var newPosition = CopterTransform.transform.position;
        // Shifts the camera 2 units toward x = 0; a copter at x = -5 puts the camera at -3.
        if (newPosition.x < 0)
        {
            newPosition.x += 2;
        }
        else
        {
            newPosition.x -= 2;
        }
        newPosition.z = -44.68f;
        newPosition.y += 13;
        ShotCamera.transform.position = newPosition;

        LocalizationLoader.Instance.SetText(ScoreText, "Locale.Landings");
        // Puts the localized label first, then the total score.
        ScoreText.text = string.Format("{1} {0}", SaveGame.Instance.TotalScore, ScoreText.text);

        // Shows the player level plus one in two digits, so level 4 reads "05".
        LevelText.text = string.Format("{0:00}", SaveGame.Instance.PlayerLevel + 1);

        if (GameModeController.Instance.CurrentMode == GameModeController.GameMode.Battle)
        {
            var theme = ThemeController.Instance.GetCurrent();
            LocalizationLoader.Instance.SetText(LevelNameText, theme.ThemeName);
            LevelNameText.text = string.Format("{0} - {1}", LevelNameText.text, theme.ThemeNameDetails);
            
            LocalizationLoader.Instance.SetText(ComboText, "Locale.Score");
            // The score line stays empty until the theme has a high score.
            ComboText.text = theme.HighScore > 0 ? string.Format("{1}: {0}", theme.HighScore, ComboText.text) : string.Empty;
        }
        else
        {
            ComboText.text = string.Empty;
            LocalizationLoader.Instance.SetText(LevelNameText, "Locale.MissionsCompleted");
            LevelNameText.text = string.Format("{1}: {0}", SaveGame.Instance.MissionComplete, LevelNameText.text);
        }

        TakeShot = true;
    }

    public Texture2D GetTexture()
    {
        return _imageOverview;
    }

    private void LateUpdate()
    {
        if (!TakeShot)
        {
            return;
        }

        MakeShot();

        // Copies the main camera's background so the shot matches the game view.
        ShotCamera.backgroundColor = MainCamera.backgroundColor;
        FrontLayer.SetActive(true);
        TakeShot = false;
        ShotCamera.enabled = true;
        
        // ReadPixels reads from RenderTexture.active, so the camera's target is made active for
        // the copy and the previous texture is restored afterwards.
        var lastActiveTexture = RenderTexture.active;
        RenderTexture.active = ShotCamera.targetTexture;        
        ShotCamera.Render();
        _imageOverview.ReadPixels(_rect, 0, 0);        
        _imageOverview.Apply();
        
        RenderTexture.active = lastActiveTexture;
        ShotCamera.enabled = false;
        FrontLayer.SetActive(false);        
    }
}
