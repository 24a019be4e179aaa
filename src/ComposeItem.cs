/*
 * MonoBehaviour that only holds inspector-set references to a button, a frame object, two labels
 * and a data component.
 */
using UnityEngine;

    public class ComposeItem : MonoBehaviour
    {
        public GameObject btnCompose;

        public GameObject objKuang;

        public UILabel labCompose;

        public UILabel labCount;

        public UIUserData scrData;



    }
