/*
 * Shows one player's name, portrait and border color, plus health and stamina bars, each a pair of
 * foreground and background transforms scaled on x with tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class PlayerPanel : MonoBehaviour
{

    private const float animTime = .25f;

    [SerializeField]
    private GameObject Panel_Name;

    [SerializeField]
    private GameObject Panel_PortraitImage;

    [SerializeField]
    private GameObject Panel_Health;

    [SerializeField]
    private GameObject Panel_HealthFill;

    [SerializeField]
    private GameObject Panel_HealthFillBG;

    [SerializeField]
    private GameObject Panel_Stamina;

    [SerializeField]
    private GameObject Panel_StaminaFill;

    [SerializeField]
    private GameObject Panel_StaminaFillBG;

    int healthVal = 100;
    int stamVal = 100;




    void Start()
    {
    }

    void Update()
    {
    }



    public void setPortrait(Sprite image)
    {
        Panel_PortraitImage.GetComponent<Image>().sprite = image;

    }


    public void setBorder(Color color)
    {
        GetComponent<Image>().color = color;
    }

    public void setText(string text)
    {
        Panel_Name.GetComponent<Text>().text = text;
    }


    public void setHealth(int percentVal)
    {
        // Player calls this every frame, so an unchanged value returns early instead of restarting
        // the tween.
        if (healthVal == percentVal)
            return;
        healthVal = percentVal;

        AnimateBars(Panel_HealthFill.transform, Panel_HealthFillBG.transform, percentVal);
    }


    public void setStamina(int percentVal)
    {
        if (stamVal == percentVal)
            return;
        stamVal = percentVal;

        AnimateBars(Panel_StaminaFill.transform, Panel_StaminaFillBG.transform, percentVal);

    }

    private void AnimateBars(Transform bar, Transform barbg, int val)
    {
        // Values are read as percentages and clamped, so 45 scales the bar to 0.45 and anything
        // above 100 shows as full. The foreground bounces there in 0.25 s while the background
        // follows over a full second, so a loss stays visible briefly.
        float clampval = Mathf.Clamp(val, 0, 100) / 100f;
        bar.DOKill();
        bar.DOScaleX(clampval, animTime).SetEase(Ease.OutBounce);
        barbg.DOKill();
        barbg.DOScaleX(clampval, 1f);
    }

}
