/*
 * Name part for the player's own private messages; it shows the receiver's name inside fixed text.
 */
using UnityEngine;

public class UIChatSentencePartSelfPrivate : UIChatSentencePart
{
    public UIChatSentencePartSelfPrivate(UIChatSentence sentence)
    {
        this.sentence = sentence;
    }
    public UIChatSentence sentence { get; private set; }
    public void SetName()
    {
        sentence.name.text = "对" + sentence.date.recerverName + "说" ;
    }
}
