/*
 * Groups general helpers used across the program: time and date conversion, the on-screen message
 * and warning slot in ProgramState, angle and direction wrapping, text parsing and version
 * comparison, short/byte array conversion, and a run-length map format. SerialiseMap and
 * DeserialiseMap must be used as a pair because they share the same row-major traversal.
 * SetMessage and SetWarning share ProgramState.message, warning and messageTick, with warnings
 * taking priority.
 */
using System;
using System.Buffers.Text;
using System.Diagnostics;

namespace Game
{
    internal class ProgramUtil
    {
        public static long GetMillis()
        {
            // DateTime ticks are 100 nanoseconds, so dividing by 10000 gives milliseconds of local
            // time, useful for measuring intervals.
            return DateTime.Now.Ticks / 10000;
        }

        public static long GetUnixTimestamp()
        {
            // Whole seconds since the Unix epoch in UTC, with the fraction truncated.
            return (long)DateTime.UtcNow.Subtract(DateTime.UnixEpoch).TotalSeconds;
        }

        public static String GetPrettyDate(long unixTimestamp)
        {
            // Formats the time in UTC, not local time.
            return DateTime.UnixEpoch.AddSeconds(unixTimestamp).ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static void SetMessage(String message)
        {
            // A message does not replace a warning that is still showing, but it does replace an
            // earlier message.
            if (ProgramState.messageTick <= 0 || ProgramState.warning == null)
            {
                ProgramState.message = message;
                ProgramState.warning = null;
                // Messages last 40 ticks and warnings 80.
                ProgramState.messageTick = 40;
            }
        }

        public static void SetWarning(String warning)
        {
            ProgramState.message = null;
            ProgramState.warning = warning;
            ProgramState.messageTick = 80;
        }

        public static double ATanFull(double adjacent, double opposite)
        {
            // Atan2 gives −180 to 180 degrees, so adding 180 maps the angle to 0 to 360; arguments
            // 1 and 0 give 90 + 180 = 270.
            return 180 + Math.Atan2(adjacent, opposite) / Constant.DEGREES_TO_RADIANS;
        }

        /// <summary>
        /// Returns 0 to 359; for example 725 becomes 5 and −30 becomes 330.
        /// </summary>
        public static int WrapValue(int angle)
        {
            while (angle >= 360)
            {
                angle -= 360;
            }

            while (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }

        /// <summary>
        /// Unlike the int overload, 360 itself is returned unchanged, so the result lies in 0 to
        /// 360.
        /// </summary>
        public static float WrapValue(float angle)
        {
            while (angle > 360)
            {
                angle -= 360;
            }

            while (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }

        public static double WrapValue(double angle)
        {
            while (angle > 360)
            {
                angle -= 360;
            }

            while (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }

        /// <summary>
        /// Maps any direction into 0 to 7; −1 becomes 7 and 9 becomes 1.
        /// </summary>
        public static byte WrapDirection(int direction)
        {
            while (direction < 0)
            {
                direction += 8;
            }

            return (byte)(direction % 8);
        }

        public static bool ParseBool(String boolString)
        {
            // Case and surrounding spaces are ignored; only "on" and "true" give true.
            boolString = boolString.Trim().ToLower();

            return boolString.Equals("on") || boolString.Equals("true");
        }

        public static int GetPercentage(double quantity, double total)
        {
            // The ratio is rounded to two decimals before scaling, so 1 of 4 gives 0.25 and then
            // 25.
            return (int)(Math.Round(quantity / total, 2) * 100);
        }

        /// <summary>
        /// Compares the major numbers, then the minor numbers, ignoring anything after them; "v1.2"
        /// against "1.10" is true because 2 &lt; 10.
        /// </summary>
        public static bool IsVersionBefore(String previousVersion, String newVersion)
        {
            try
            {
                var previousVersionData = previousVersion.TrimStart('v').Split(".");
                var newVersionData = newVersion.TrimStart('v').Split(".");

                return int.Parse(previousVersionData[0]) < int.Parse(newVersionData[0]) ||
                    (int.Parse(previousVersionData[0]) == int.Parse(newVersionData[0]) && int.Parse(previousVersionData[1]) < int.Parse(newVersionData[1]));
            }
            catch (Exception exception)
            {
                // Any parse failure, such as a missing minor part, counts as "before".
                return true;
            }
        }

        public static bool IsSimilar(double valueA, double valueB)
        {
            // Both bounds are exclusive, so values exactly 0.01 apart are not similar.
            return valueA > valueB - 0.01 && valueA < valueB + 0.01;
        }

        public static byte[] ConvertShortsToBytes(short[] shorts)
        {
            var bytes = new byte[shorts.Length*2];
            // Copies the raw memory, so each short's two bytes come out in the machine's byte
            // order; two shorts give four bytes.
            Buffer.BlockCopy(shorts, 0, bytes, 0, shorts.Length * 2);

            return bytes;
        }

        public static short[] ConvertBytesToShorts(byte[] bytes)
        {
            var shorts = new short[bytes.Length/2];
            // Reverses ConvertShortsToBytes and reads bytes in the same machine order.
            Buffer.BlockCopy(bytes, 0, shorts, 0, bytes.Length);

            return shorts;
        }

        /// <summary>
        /// Encodes the map as "type,count," pairs, visiting x within each z row, with runs
        /// continuing across row ends; a row 0 0 5 gives "0,2,5,1,".
        /// </summary>
        public static String SerialiseMap(byte[,] map, int width, int depth)
        {
            var serialisedMap = "";

            // The run starts as type 0 with count 0, so a map starting with a non-zero tile begins
            // with the pair "0,0,".
            byte currentType = 0;
            var currentTypeCount = 0;

            for (var z = 0; z < depth; z++)
            {
                for (var x = 0; x < width; x++)
                {
                    if (map[x, z] == currentType)
                    {
                        currentTypeCount++;
                    }
                    else
                    {
                        serialisedMap += currentType + "," + currentTypeCount + ",";
                        currentType = map[x, z];

                        currentTypeCount = 1;
                    }
                }
            }

            serialisedMap += currentType + "," + currentTypeCount + ",";

            return serialisedMap;
        }

        /// <summary>
        /// Fills the map in the order SerialiseMap read it: index % width is x and index / width is
        /// z.
        /// </summary>
        public static byte[,] DeserialiseMap(String serialisedMap, int width, int depth)
        {
            var map = new byte[width, depth];

            var index = 0;
            var serialisedMapData = serialisedMap.Split(',');

            // The trailing comma leaves an empty last element, which the Length − 1 bound skips;
            // pairs with count 0 write nothing.
            for (var i = 0; i < serialisedMapData.Length - 1; i += 2)
            {
                var currentType = byte.Parse(serialisedMapData[i]);
                var currentTypeCount = int.Parse(serialisedMapData[i + 1]);

                for (var j = 0; j < currentTypeCount; j++)
                {
                    map[index % width, index / width] = currentType;
                    index++;
                }
            }

            return map;
        }

        /// <summary>
        /// Returns the index of the first match, or -1 when the value is absent.
        /// </summary>
        public static int GetPositionInArray(short[] array, short value)
        {
            for (var i = 0; i < array.Length; i++)
            {
                if (value == array[i])
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Values outside 0 to 7 give "noDir".
        /// </summary>
        public static String GetDirectionName(byte direction)
        {
            switch (direction)
            {
                case 0: return "north";
                case 1: return "northEast";
                case 2: return "east";
                case 3: return "southEast";
                case 4: return "south";
                case 5: return "southWest";
                case 6: return "west";
                case 7: return "northWest";
                default: return "noDir";
            }
        }

        public static String GetDetail3dName(byte detailLevel)
        {
            switch (detailLevel)
            {
                case 0: return "detail3dNormal";
                case 1: return "detail3dAliased";
                case 2: return "detail3dChunky";
                // Unknown detail levels fall back to the normal name.
                default: return "detail3dNormal";
            }
        }
        
        /// <summary>
        /// Only "/unlimited" is recognised, toggling unlimited building and reporting the new
        /// state; other text is ignored.
        /// </summary>
        public static void ParseCommand(String command)
        {
            var parsedCommand = command.Trim();

            if (parsedCommand == "/unlimited")
            {
                GameState.buildUnlimited = !GameState.buildUnlimited;
                SetMessage(ProgramState.language.GetText(GameState.buildUnlimited ? "buildUnlimitedOn" : "buildUnlimitedOff"));
            }
        }

        public static void OpenLink(String link)
        {
            // UseShellExecute is needed for a link to open in the system's default handler, as
            // .NET Core defaults it to false.
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }
    }
}
