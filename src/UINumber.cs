/*
 * Shows a number string as a row of per-character sprites. SetNumberInput drops anything after a
 * decimal point. Number2Image puts one character's sprite into each numberImages slot and hides
 * unused slots, and SortImages spaces the slots left-aligned, centred or right-aligned. Awake
 * derives the spacing from a sprite's width and draws the inspector value.
 */
using UnityEngine;
using LitJson;  

public class UINumber : MonoBehaviour
{
    public string numberInput;						//数字的字符串传入
    public PositinStyle numberPosition;				//数字的位置
    public NumberStyle numberStyle;					//数字的样式
    public UISprite[] numberImages;				    //数字的数据传入
    private float numberDistance;                   //数字的间隔

    void Awake()
    {
        // Spacing is 80% of the inner width of the last slot's sprite; SortImages replaces a zero
        // value.
        numberDistance = numberImages[numberImages.Length-1].sprite.inner.width * 0.8f;
        SetNumberInput();
    }

    #region Other
    /// <summary>
    /// 得到数字精灵
    /// </summary>
    /// <returns></returns>
    public string GetNumberInput()
    {
        return numberInput;
    }

    /// <summary>
    /// 设置数字精灵
    /// </summary>
    public void SetNumberInput()
    {
        SetNumberInput(numberInput, numberStyle);
    }

    /// <summary>
    /// 设置数字精灵
    /// </summary>
    /// <param name="numberInput">数字字符串</param>
    public void SetNumberInput(string numberInput)
    {
        SetNumberInput(numberInput, numberStyle);
    }

    /// <summary>
    /// 设置数字精灵
    /// </summary>
    /// <param name="numberInput">传入字符串</param>
    /// <param name="numberStyle">样式</param>
    public void SetNumberInput(string numberInput, NumberStyle numberStyle)
    {
        // "12.7" becomes "12": only the text before the first dot is kept, with no rounding.
        if (numberInput.Contains("."))
            this.numberInput = numberInput.Split('.')[0];
        else
            this.numberInput = numberInput;

        this.numberStyle = numberStyle;
        Number2Image();
    }
    #endregion

    private void Number2Image()
    {
        char[] arrNumberinput = numberInput.ToCharArray();

        // Characters beyond the number of slots are not shown. For right alignment slot 0 gets the
        // last character, so "123" puts 3, 2 and 1 in slots 0 to 2, which SortImages lays out
        // leftward.
        for (int i = 0; i < numberImages.Length; i++)
        {
            if (i < arrNumberinput.Length)
            {
                if (numberPosition == PositinStyle.right)
                {
                    numberImages[i].spriteName = GetTrueSprite(arrNumberinput[arrNumberinput.Length - i - 1]);
                    numberImages[i].gameObject.SetActive(true);
                }
                else
                {
                    numberImages[i].spriteName = GetTrueSprite(arrNumberinput[i]);
                    numberImages[i].gameObject.SetActive(true);
                }
            }
            else
                numberImages[i].gameObject.SetActive(false);
        }

        SortImages(arrNumberinput.Length);
    }

    private string GetTrueSprite(char input)
    {
        switch (input)
        {
            // Sprite names are the characters themselves; '/', 'N' and 'X' map to 'q', 'n' and
            // 'x', and every other character passes through unchanged.
            case '/':
                input = 'q';
                break;
            case 'N':
                input = 'n';
                break;
            case 'X':
                input = 'x';
                break;
        }

        return input.ToString();
    }

    /// <summary>
    /// 排\列图片 
    /// </summary>
    /// <param name="arrLength">图片数组的长度</param>
    private void SortImages(int arrLength)
    {
		float x = 0;
        if (numberDistance == 0)
        {
            numberDistance = numberImages[0].sprite.outer.width * 0.85f;
        }

		// Centres on the visible count: with a spacing of 20 and three characters, the slots sit
		// at -20, 0 and 20, and hidden slots continue past that.
		float rx = -numberDistance * (arrLength-1) / 2;

		for(int i = 0; i < numberImages.Length; i++)
		{
			if(numberPosition == PositinStyle.left)
			{
				numberImages[i].gameObject.transform.localPosition = new Vector3(x, 0, 0);
                x += numberDistance;
			}
			else if(numberPosition == PositinStyle.middle)
			{
				numberImages[i].gameObject.transform.localPosition = new Vector3(rx, 0, 0);
                rx += numberDistance;
			}
			else if(numberPosition == PositinStyle.right)
			{
				// Right alignment starts at x 0 and steps left, so the slot holding the last digit
				// stays at the pivot.
				numberImages[i].transform.localPosition = new Vector3(x, 0, 0);
                x -= numberDistance;
			}
		}
    }

     

    private string Enum2String()
    {
        string numberStyleString = null;
        switch (numberStyle)
		{
			case NumberStyle.gray:
                numberStyleString = "浅色";
				break;
			case NumberStyle.blue:
				numberStyleString = "蓝色";
				break;
			case NumberStyle.green:
				numberStyleString = "绿色";
				break;
			case NumberStyle.black:
				numberStyleString = "黑边";
				break;
			default:
				numberStyleString = "浅色";
				break;
		}
        return numberStyleString;
    }

     #region 透明度
    public void SetSpriteAlphaOne() 
    {
		foreach(UISprite sprite in numberImages)
		{
            sprite.alpha = 1;
        }
    }
    #endregion

}
