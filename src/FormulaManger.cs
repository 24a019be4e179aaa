/*
 * Finds a card formula by the card it generates, scanning items in order and returning the first
 * match or null, through an instance held in a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormulaManger:MonoBehaviour{
    private List<CardFormula> items;
    private static FormulaManger mInstance = new FormulaManger();

    public static FormulaManger GetInst()
    {
        return mInstance;
    }

    public CardFormula GetFormula(int generateCardId)
    {
        foreach(CardFormula f in items)
        {
            if (f.mGenerateCardID == generateCardId)
                return f;
        }
        return null;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
