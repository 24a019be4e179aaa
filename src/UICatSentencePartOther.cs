/*
 * Name part for every chat type except the player's own private messages; it shows the sender's
 * name.
 */
using UnityEngine;

public class UICatSentencePartOther : UIChatSentencePart
{
    public UICatSentencePartOther(UIChatSentence sentence)
    {
        this.sentence = sentence;
    }
    public UIChatSentence sentence { get; private set; }
    public void SetName()
    {
        sentence.name.text = sentence.date.senderName;
    }
}
