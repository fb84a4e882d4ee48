/*
 * Keeps a UI Text's colour in line with a chosen theme. LateUpdate calls reloadColor every frame,
 * in edit mode as well, which maps themeColor to a colour and writes it to the Text. Changing
 * themeColor, as RecipeView does, takes effect by the next LateUpdate. Any colour set directly on
 * the Text is overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class TextWithColorTheme : MonoBehaviour
{
    public TextThemeColor themeColor;

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void LateUpdate()
    {
        reloadColor();
    }

    public void reloadColor()
    {
        if (GetComponent<Text>() == null)
        {
            Debug.Log("text with color theme without text :"+this.gameObject.name);
        }
        GetComponent<Text>().color = getColorForTheme();
       
    }

    public Color getColorForTheme()
    {
        // Themes without a case below keep this white default.
        Color c = new Color(1, 1, 1);
        switch (themeColor)
        {
            case TextThemeColor.BLUE_TEXT:
                c = ColorsUtil.blueColorForEffect;
                break;
            case TextThemeColor.DARK_ORANGE_TEXT:
                c = ColorsUtil.darkOrangeText;
                break;
            case TextThemeColor.DARK_YELLOW_TEXT:
                c = ColorsUtil.darkYellowTitle;
                break;
            case TextThemeColor.LIGHT_GREY_TEXT:
                c = ColorsUtil.lightGrey;
                break;
            
            // Several themes share one colour: LIFE and RED give red, MANA and BLUE give blue,
            // PARADE and GREY give grey, and HEAL and GREEN give green.
            case TextThemeColor.LIFE:
            case TextThemeColor.RED:
                c = Color.red;
                break;
            case TextThemeColor.MANA:
            case TextThemeColor.BLUE:
                c = Color.blue;
                break;
                
            // STAMINA resolves to the same colour as DARK_YELLOW_TEXT.
            case TextThemeColor.STAMINA:
                c = ColorsUtil.darkYellowTitle;
                break;

            case TextThemeColor.CRIT:
                c = ColorsUtil.goldColor;
                break;
            case TextThemeColor.PARADE:
            case TextThemeColor.GREY:
                c = Color.gray;
                break;
            
            
            case TextThemeColor.HEAL:
            case TextThemeColor.GREEN:
                c = Color.green;
                break;
        }

        return c;
       
    }
}
