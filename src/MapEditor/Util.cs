/*
 * Static helpers for the map editor: a coroutine that calls a function after a delay, the current
 * local time as short text, and convertEditorMap. That method rewrites an editor map string in a
 * shorter run-length form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MapEditor
{
    public class Util : MonoBehaviour
    {
        public static IEnumerator functionWithDelay(SimpleFunction function, float delay)
        {
            // Must be run with StartCoroutine; the function is called once after delay seconds of
            // scaled time.
            yield return new WaitForSeconds(delay);
            function();
        }

        public static string getTime()
        {
            return System.DateTime.Now.ToString("MM/dd/yy H:mm");
        }

        public static String convertEditorMap(String map)
        {
            var currentRun = 'X';
            // Each size field is passed through Util2.intToChar, giving one character apiece, and
            // the tile body starts at index 4.
            var toReturn = Util2.intToChar(int.Parse(map.Substring(0, 2))).ToString();

            toReturn += Util2.intToChar(int.Parse(map.Substring(2, 2))).ToString();

            // The last three characters are copied unchanged, so the loop stops three short of the
            // end.
            var lastChars = map.Substring(map.Length - 3);
            for (var i = 4; i < map.Length - 3; i++)
            {
                // A pending run ends when a different character arrives, and it is written out as
                // its current counter.
                var c = map[i];
                // Convierte en 1 el nothing
                if (c == '0')
                {
                    c = '1';
                }

                // for range de números y letras
                if (c != '1' && currentRun >= '1' && currentRun <= '9')
                {
                    toReturn += currentRun.ToString();
                    currentRun = ' ';
                }
                else if (c != 'a' && currentRun >= 'a' && currentRun <= 'z')
                {
                    toReturn += currentRun.ToString();
                    currentRun = ' ';
                }


                // A run of '1' is counted in currentRun from '1' to '9', so the digit is the run
                // length. A run of 9 is written at once and a new run starts.
                if (c == '1')
                {
                    if (currentRun >= '1' && currentRun <= '8')
                    {
                        currentRun++;
                        if (currentRun == '9')
                        {
                            toReturn += currentRun.ToString();
                            currentRun = ' ';
                        }
                    }
                    else
                    {
                        currentRun = c;
                    }
                }
                else if (c == 'a')
                {
                    // A run of 'a' is counted with letters 'a' to 'z', so the letter's position in
                    // the alphabet is the run length, up to 26.
                    if (currentRun >= 'a' && currentRun < 'z')
                    {
                        currentRun++;
                        if (currentRun == 'z')
                        {
                            toReturn += currentRun.ToString();
                            currentRun = ' ';
                        }
                    }
                    else
                    {
                        currentRun = c;
                    }
                }
                else
                {
                    toReturn += c.ToString();
                }
            }

            // For example, the body 0011a becomes 4a: the four ones count up to '4', the 'a'
            // flushes it, and the final 'a' run is written here.
            if ((currentRun >= '1' && currentRun <= '9')
                || (currentRun >= 'a' && currentRun <= 'z'))
            {
                toReturn += currentRun.ToString();
            }

            toReturn += lastChars;

            return toReturn;
        }
    }
}
