/*
 * Turns text into a Morse-style string built from bullet and minus signs. The text is lowercased
 * first, and then a fixed pattern is appended for each character, with the signals inside a
 * pattern separated by single spaces. Any character without a case becomes "#". Every character,
 * including spaces, is followed by three spaces, which keeps letters apart. A space character adds
 * two more spaces, so words end up visibly further apart than letters.
 */
using UnityEngine;

public class StringToMorse : MonoBehaviour {

    /// <summary>
    /// Returns an empty string for empty input and always ends with three trailing spaces
    /// otherwise. For example, "ab" gives "• −   − • • •   ".
    /// </summary>
    public string ConvertToMorse(string input)
    {
        // Lowercasing lets one case per letter cover both cases. It uses the current culture's
        // rules.
        input = input.ToLower();
        string str = string.Empty;
        foreach (char c in input)
        {
            switch (c)
            {
                // A "#" marks each unmapped character, such as a digit, so output length still
                // tracks input length.
                default:
                    str += "#";
                    break;
                case 'a':
                    str += "• −";
                    break;
                case 'b':
                    str += "− • • •";
                    break;
                case 'c':
                    str += "− • − •";
                    break;
                case 'd':
                    str += "− • •";
                    break;
                case 'e':
                    str += "•";
                    break;
                case 'f':
                    str += "• • − •";
                    break;
                case 'g':
                    str += "− − •";
                    break;
                case 'h':
                    str += "• • • •";
                    break;
                case 'i':
                    str += "• •";
                    break;
                case 'j':
                    str += "• − − −";
                    break;
                case 'k':
                    str += "− • −";
                    break;
                case 'l':
                    str += "• − • •";
                    break;
                case 'm':
                    str += "− −";
                    break;
                case 'n':
                    str += "− •";
                    break;
                case 'o':
                    str += "− − −";
                    break;
                case 'p':
                    str += "• − − •";
                    break;
                case 'q':
                    str += "− − • −";
                    break;
                case 'r':
                    str += "• − •";
                    break;
                case 's':
                    str += "• • •";
                    break;
                case 't':
                    str += "−";
                    break;
                case 'u':
                    str += "• • −";
                    break;
                case 'v':
                    str += "• • • −";
                    break;
                case 'w':
                    str += "• − −";
                    break;
                case 'x':
                    str += "− • • −";
                    break;
                case 'y':
                    str += "− • − −";
                    break;
                case 'z':
                    str += "− − • •";
                    break;
                case '.':
                    str += "• − • − • −";
                    break;
                case ',':
                    str += "− − • • − −";
                    break;
                case ':':
                    str += "− − − • • •";
                    break;
                case '?':
                    str += "• • − − • •";
                    break;
                case '\'':
                    str += "• − − − − •";
                    break;
                case '"':
                    str += "• − • • − •";
                    break;
                // Together with the three-space separators around it, a space in "a b" produces
                // eight spaces between the two letter patterns (3 + 2 + 3).
                case ' ':
                    str += "  ";
                    break;
            }
            // This separator is added after every character, so the result always ends with a gap.
            str += "   ";
        }
        return str;
    }
}
