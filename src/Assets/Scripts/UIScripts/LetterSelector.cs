using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Scripts.UIScripts
{
    public class LetterSelector : MonoBehaviour
    {
        public TextMeshProUGUI display;  // Assign in Inspector

        private List<string> alphabet;
        private int currentIndex;

        void Start()
        {
            // Indices run 0 to 25, with "A" at 0 and "Z" at 25. Next and Previous wrap between
            // those ends, so currentIndex never leaves that range. Both methods need Start to have
            // run first, because alphabet is null before then.
            alphabet = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            currentIndex = 0;
            display.text = alphabet[currentIndex];
        }

        public void NextLetter()
        {
            if (currentIndex != alphabet.IndexOf("Z")) //if the letter isnt in the last index in the alphabet, go to the next
            {
                currentIndex += 1;
            }
            else //if its the last index in the alphabet, go back to the first
            {
                currentIndex = alphabet.IndexOf("A");
            }
            display.text = alphabet[currentIndex];
        }

        public void PreviousLetter()
        {
            if (currentIndex != alphabet.IndexOf("A")) //if the letter isnt in the first index in the alphabet, go to the previous
            {
                currentIndex -= 1;
            }
            else //if its the first index in the alphabet, go to the last 
            {
                currentIndex = alphabet.IndexOf("Z");
            }
            display.text = alphabet[currentIndex];

        }
    }

}
