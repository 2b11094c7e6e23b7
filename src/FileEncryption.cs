/*
 * Turns a file path into a number from 1 to 255 by adding up a value for each character of the
 * file name before its last dot, so the key DecryptFileStream uses depends on the file name.
 */
using System;
using UnityEngine;

public class FileEncryption
{

    //不同的读取文件名称，不同的key值
    public static int CreateKey(string filePath)
    {
        // The running sum starts at 1, so a name with nothing before the dot, such as "dir/.txt",
        // yields 1.
        int number = 1;
        int filePoint = filePath.LastIndexOf('.');

        // A path with no dot at all, or with a dot as its very first character, gets the fixed
        // value 100.
        if (filePoint <= 0) return 100;

        // Walks backwards from the character before the last dot. Because the condition is i > 0,
        // index 0 is never counted, so in a bare name like "ab.txt" only 'b' counts and the result
        // is 3.
        for (int i = filePoint - 1; i > 0; i--)
        {
            // Stops at the first slash or backslash, so only the file name counts, not its
            // folders. For example, "dir/ab.txt" adds 'b' (2) and 'a' (1) to the starting 1,
            // giving 4.
            if (filePath[i] == '/' || filePath[i] == '\\') break;

            // Letters count by their place in the alphabet regardless of case, from A=1 to Y=25. Z
            // has no case here and falls to the default.
            switch (filePath[i])
            {
                //原数值
                case 'A':
                case 'a':
                    number += 1;
                    break;
                case 'B':
                case 'b':
                    number += 2;
                    break;
                case 'C':
                case 'c':
                    number += 3;
                    break;
                case 'D':
                case 'd':
                    number += 4;
                    break;
                case 'E':
                case 'e':
                    number += 5;
                    break;
                case 'F':
                case 'f':
                    number += 6;
                    break;
                case 'G':
                case 'g':
                    number += 7;
                    break;
                case 'H':
                case 'h':
                    number += 8;
                    break;
                case 'I':
                case 'i':
                    number += 9;
                    break;
                case 'J':
                case 'j':
                    number += 10;
                    break;
                case 'K':
                case 'k':
                    number += 11;
                    break;
                case 'L':
                case 'l':
                    number += 12;
                    break;
                case 'M':
                case 'm':
                    number += 13;
                    break;
                case 'N':
                case 'n':
                    number += 14;
                    break;
                case 'O':
                case 'o':
                    number += 15;
                    break;
                case 'P':
                case 'p':
                    number += 16;
                    break;
                case 'Q':
                case 'q':
                    number += 17;
                    break;
                case 'R':
                case 'r':
                    number += 18;
                    break;
                case 'S':
                case 's':
                    number += 19;
                    break;
                case 'T':
                case 't':
                    number += 20;
                    break;
                case 'U':
                case 'u':
                    number += 21;
                    break;
                case 'V':
                case 'v':
                    number += 22;
                    break;
                case 'W':
                case 'w':
                    number += 23;
                    break;
                case 'X':
                case 'x':
                    number += 24;
                    break;
                case 'Y':
                case 'y':
                    number += 25;
                    break;
                // The digit '0' counts 26, and the digits 1 to 9 count their own value.
                case '0':
                    number += 26;
                    break;
                case '1':
                    number += 1;
                    break;
                case '2':
                    number += 2;
                    break;
                case '3':
                    number += 3;
                    break;
                case '4':
                    number += 4;
                    break;
                case '5':
                    number += 5;
                    break;
                case '6':
                    number += 6;
                    break;
                case '7':
                    number += 7;
                    break;
                case '8':
                    number += 8;
                    break;
                case '9':
                    number += 9;
                    break;
                // Any other character, including 'Z', 'z', '-', '_' or a space, adds 2.
                default:
                    number += 2;
                    break;
            }
        }

        // Capped at 255 so the result fits the byte cast in DecryptFileStream without wrapping.
        // The sum only grows, so no lower bound is needed.
        if (number > 255) number = 255;
        return number;
    }
}
