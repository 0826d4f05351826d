/*
 * Prints one output line for every input line, so an empty input line yields an empty output line.
 */
using System;

namespace Game
{
    /// <summary>
    /// Turns lines of space-separated RGB triples into 16-colour palette indexes, written a row a
    /// line to the error stream as the dev editor writes its image. Each index accepts two RGB
    /// variants of the same colour.
    /// </summary>
    internal class RgbConverterTool
    {
        public static void Convert(String rgbStream)
        {
            var lines = rgbStream.Split('\n');
            foreach (var line in lines)
            {
                var replacedLine = "";
                // Values are taken three at a time from each line.
                var colours = line.Split(" ");
                for (var i = 0; i < colours.Length - 1; i += 3)
                {
                    // Joining the three values into one key lets each palette index list both of
                    // its RGB spellings as cases.
                    switch (colours[i] + "," + colours[i + 1] + "," + colours[i + 2] + ";")
                    {
                        case "0,0,0;":
                        case "12,12,12;":
                        // The default shares the black branch, so any triple that matches no case
                        // is written as 0.
                        default:
                            // Every index is followed by a comma, including the last one on the
                            // row.
                            replacedLine += "0,";
                            break;
                        case "0,0,255;":
                        case "0,55,218;":
                            replacedLine += "1,";
                            break;
                        case "0,128,0;":
                        case "19,161,14;":
                            replacedLine += "2,";
                            break;
                        case "0,128,128;":
                        case "58,150,221;":
                            replacedLine += "3,";
                            break;
                        case "255,0,0;":
                        case "197,15,31;":
                            replacedLine += "4,";
                            break;
                        case "128,0,128;":
                        case "136,23,152;":
                            replacedLine += "5,";
                            break;
                        case "128,128,0;":
                        case "193,156,0;":
                            replacedLine += "6,";
                            break;
                        case "192,192,192;":
                        case "204,204,204;":
                            replacedLine += "7,";
                            break;
                        case "128,128,128;":
                        case "118,118,118;":
                            replacedLine += "8,";
                            break;
                        case "0,128,255;":
                        case "59,120,255;":
                            replacedLine += "9,";
                            break;
                        case "0,255,0;":
                        case "22,198,12;":
                            replacedLine += "10,";
                            break;
                        case "0,255,255;":
                        case "97,214,214;":
                            replacedLine += "11,";
                            break;
                        case "255,0,128;":
                        case "231,72,86;":
                            replacedLine += "12,";
                            break;
                        case "255,0,255;":
                        case "180,0,158;":
                            replacedLine += "13,";
                            break;
                        case "255,255,128;":
                        case "249,241,165;":
                            replacedLine += "14,";
                            break;
                        case "255,255,255;":
                        case "242,242,242;":
                            replacedLine += "15,";
                            break;
                    }
                }
                // Output goes to standard error, not standard output.
                Console.Error.WriteLine(replacedLine);
            }
        }
    }
}
