/*
 * Scene component that holds the editor's tile definitions and colours, with palleteElements and
 * nothingType derived from the serialized fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace MapEditor
{
    public class MEData : MonoBehaviour
    {
        public string nothingTypeString;
        public List<Element> elements;

        public List<Element> palleteElements
        {
            get
            {
                // FindAll builds a new filtered list on every read, so each access costs a pass
                // over elements.
                return elements.FindAll
                    (delegate (Element x)
                    {
                        return !x.hideInPallete;
                    }
                );
            }
        }
        public char nothingType
        {
            get
            {
                // Only the first character counts, so nothingTypeString must not be empty or this
                // read throws.
                return nothingTypeString[0];
            }
            set
            {
                nothingTypeString = value.ToString();
            }
        }
        public Color backgroundColor;
        public Color bordersColor;
    }
}
