/*
 * Holds a table of UTF-8 text as one byte array whose bytes are stored masked, unmasks the whole
 * array once when the class is first touched, and then hands out single strings on request. Each
 * public getter names a fixed slice of the array by byte offset and byte length, plus a cache
 * slot. On the first call Decode turns that slice into a string and stores it in the slot, and
 * later calls return the stored string. The plugin metadata getters feed PluginAssemblyInfo, and
 * GetText111 through GetText124 supply the resource keys that ImageResources uses to look up its
 * bitmaps.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App.Text
{
    /// <summary>
    /// LayoutKind.Auto and CharSet.Auto only steer how the runtime lays out and marshals instances.
    /// The class is used only through static members, so neither setting changes what any getter
    /// returns.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Holds masked bytes at startup and plain UTF-8 once the static constructor's loop has
        /// run. Decoding happens in place, so the slices only make sense after that loop. Running
        /// the same loop a second time would mask the bytes again, because XOR with the same key
        /// undoes itself. The getters' slices run back to back from offset 0 up to offset 1632.
        /// </summary>
        internal static byte[] encodedBytes;

        /// <summary>
        /// Has one slot per getter, 125 in all, indexed by the number passed as Decode's first
        /// argument. A null slot means the string has not been built yet, and a non-null slot is
        /// returned as it is. If two threads call the same getter for the first time, both may
        /// decode. They produce equal strings, and the later write replaces the earlier one.
        /// </summary>
        internal static string[] cachedStrings;

        /// <summary>
        /// Runs once, before the first use of any static member, so every getter sees the unmasked
        /// array and an allocated cache.
        /// </summary>
        static StringTable()
        {
            // The size is the highest slot any getter uses, 124, plus one. A new getter with slot
            // 125 needs this size raised, or its lookup throws IndexOutOfRangeException.
            cachedStrings = new string[125];
            encodedBytes = new byte[]
            {
                72, 43, 60, 137, 142, 77, 44, 57, 249, 140, 139, 156, 251, 239, 236, 159, 215, 214, 130, 202, 205, 145, 218, 219, 146, 207, 144, 213, 210, 152, 249, 248, 165, 242, 241, 240, 247, 175, 196, 197, 184, 238, 237, 187, 245, 244, 169, 225, 254, 187, 213, 212, 190, 230, 229, 228, 235, 179, 216, 217, 172, 250, 249, 175, 153, 152, 184, 134, 135, 129, 152, 174, 142, 140, 149, 133, 178, 136, 169, 128, 137, 147, 187, 150, 144, 137, 153, 143, 134, 211, 128, 158, 159, 153, 128, 150, 166, 164, 189, 173, 238, 187, 163, 237, 175, 166, 179, 169, 148, 134, 128, 172, 179, 152, 185, 169, 170, 170, 174, 184, 130, 188, 185, 191, 162, 247, 151, 185, 69, 94, 76, 121, 109, 127, 67, 68, 76, 87, 0, 66, 74, 72, 81, 65, 121, 78, 75, 77, 81, 82, 28, 126, 93, 95, 95, 67, 117, 103, 88, 84, 100, 110, 88, 68, 107, 124, 100, 64, 58, 96, 57, 54, 62, 49, 50, 61, 55, 44, 46, 33, 44, 50, 40, 124, 119, 113, 61, 115, 36, 113, 117, 56, 83, 83, 89, 13, 11, 95, 93, 14, 90, 6, 85, 4, 40, 8, 68, 6, 27, 22, 29, 11, 31, 95, 26, 18, 7, 29, 20, 95, 88, 89, 55, 20, 58, 63, 61, 59, 43, 29, 41, 44, 46, 48, 37, 47, 53, 34, 7, 36, 42, 47, 45, 43, 59, 127, 59, 56, 61, 62, 36, 35, 47, 119, 50, 39, 197, 198, 136, 251, 203, 206, 192, 222, 199, 205, 211, 196, 134, 212, 193, 203, 201, 212, 202, 202, 253, 222, 209, 216, 192, 210, 144, 225, 218, 214, 218, 208, 201, 219, 203, 229, 231, 255, 252, 228, 236, 228, 160, 195, 233, 255, 199, 199, 217, 247, 241, 233, 238, 246, 242, 250, 178, 241, 255, 233, 213, 251, 253, 229, 202, 133, 141, 136, 156, 172, 162, 174, 142, 138, 144, 193, 150, 136, 141, 139, 142, 136, 216, 151, 155, 158, 142, 190, 158, 154, 128, 209, 144, 150, 134, 182, 140, 136, 164, 160, 190, 239, 188, 162, 171, 173, 180, 178, 230, 161, 165, 183, 137, 171, 185, 173, 183, 190, 176, 253, 147, 191, 160, 185, 183, 132, 149, 134, 90, 74, 92, 64, 79, 67, 12, 107, 75, 79, 84, 68, 84, 7, 101, 73, 74, 83, 89, 25, 101, 15, 18, 15, 7, 30, 1, 108, 101, 71, 85, 65, 99, 106, 100, 41, 74, 106, 96, 121, 99, 80, 68, 82, 118, 102, 112, 108, 123, 119, 56, 95, 119, 115, 104, 120, 96, 51, 84, 116, 122, 99, 117, 53, 49, 90, 69, 92, 94, 50, 56, 8, 15, 19, 15, 19, 7, 11, 68, 36, 22, 11, 16, 24, 42, 62, 40, 24, 31, 3, 31, 3, 23, 27, 84, 51, 35, 39, 60, 44, 60, 111, 13, 33, 50, 43, 33, 97, 29, 119, 105, 116, 7, 15, 61, 52, 46, 48, 46, 60, 62, 115, 20, 52, 58, 35, 53, 1, 238, 255, 205, 196, 222, 192, 222, 204, 206, 131, 230, 200, 202, 211, 193, 215, 154, 255, 221, 213, 202, 222, 156, 230, 131, 158, 129, 129, 134, 234, 247, 212, 250, 255, 253, 251, 235, 175, 239, 236, 239, 230, 242, 224, 166, 228, 235, 235, 238, 242, 246, 246, 235, 236, 240, 228, 221, 253, 223, 197, 227, 229, 250, 181, 137, 138, 133, 140, 156, 142, 204, 130, 140, 173, 143, 193, 133, 134, 137, 128, 136, 154, 208, 138, 215, 223, 159, 146, 156, 157, 149, 146, 130, 146, 144, 213, 192, 235, 139, 166, 160, 161, 169, 174, 182, 227, 163, 160, 171, 162, 182, 164, 242, 168, 241, 249, 191, 177, 184, 253, 160, 186, 183, 185, 162, 247, 183, 185, 67, 72, 67, 9, 77, 64, 65, 93, 77, 77, 69, 79, 82, 7, 80, 74, 26, 88, 87, 87, 80, 90, 95, 73, 113, 92, 94, 95, 83, 84, 64, 21, 126, 100, 40, 106, 111, 98, 105, 127, 99, 43, 115, 40, 85, 98, 104, 96, 121, 111, 56, 122, 127, 114, 121, 111, 115, 64, 117, 125, 115, 116, 96, 53, 56, 14, 9, 5, 61, 10, 2, 30, 7, 67, 35, 0, 11, 2, 22, 4, 112, 61, 47, 67, 94, 117, 47, 51, 72, 83, 122, 36, 37, 53, 78, 85, 14, 46, 56, 61, 38, 111, 63, 40, 44, 48, 47, 51, 21, 34, 40, 32, 57, 47, 120, 61, 59, 47, 40, 53, 114, 32, 53, 63, 37, 56, 38, 117, 218, 217, 199, 207, 199, 195, 201, 203, 210, 208, 128, 140, 134, 223, 231, 202, 214, 212, 202, 153, 205, 218, 210, 206, 221, 193, 227, 212, 218, 210, 215, 193, 170, 232, 231, 229, 225, 253, 172, 254, 231, 237, 243, 238, 244, 167, 244, 247, 245, 253, 241, 245, 251, 219, 249, 254, 251, 254, 241, 229, 255, 248, 250, 181, 140, 130, 132, 157, 139, 157, 191, 136, 150, 195, 132, 132, 133, 142, 137, 132, 142, 146, 151, 151, 222, 153, 149, 145, 134, 150, 130, 162, 134, 150, 128, 156, 171, 167, 232, 175, 167, 163, 184, 168, 176, 144, 161, 177, 178, 174, 165, 169, 250, 189, 177, 181, 170, 186, 174, 253, 189, 189, 255, 190, 176, 177, 153, 180, 77, 69, 65, 93, 91, 75, 73, 126, 82, 66, 84, 72, 71, 75, 4, 67, 83, 87, 76, 92, 76, 31, 81, 92, 85, 93, 89, 69, 67, 83, 81, 120, 107, 108, 102, 96, 122, 122, 104, 104, 56, 35, 84, 100, 107, 119, 107, 119, 123, 119, 56, 127, 119, 115, 104, 120, 96, 71, 117, 124, 102, 120, 102, 116, 6, 75, 14, 0, 2, 27, 9, 31, 66, 12, 14, 78, 9, 1, 2, 53, 31, 9, 11, 16, 13, 11, 25, 19, 17, 10, 35, 20, 2, 87, 0, 16, 39, 59, 39, 59, 47, 35, 108, 43, 43, 47, 52, 36, 52, 103, 52, 32, 40, 40, 49, 42, 42, 58, 50, 62, 43, 27, 63, 61, 51, 119, 50, 60, 198, 199, 193, 199, 201, 143, 202, 196, 206, 215, 197, 211, 224, 206, 200, 201, 154, 211, 215, 213, 219, 204, 156, 210, 220, 156, 223, 215, 208, 250, 209, 193, 226, 228, 236, 218, 235, 251, 172, 229, 237, 239, 229, 161, 224, 238, 232, 233, 243, 245, 255, 185, 243, 250, 232, 245, 253, 247, 211, 254, 250, 248, 230, 181, 154, 132, 129, 135, 154, 156, 175, 159, 141, 147, 192, 149, 137, 199, 135, 138, 150, 148, 138, 156, 154, 223, 140, 146, 155, 157, 132, 130, 184, 146, 149, 135, 140, 170, 186, 250, 247, 246, 244, 248, 250, 250, 243, 236, 163, 242, 165, 164, 247, 239, 235, 191, 234, 242, 229, 188, 228, 176, 253, 176, 224, 231, 226, 231, 28, 72, 78, 31, 77, 77, 79, 118, 19, 91, 17, 124, 125, 21, 92, 23, 103, 96, 11, 65, 13, 98, 103, 9, 74, 7, 109, 106, 3, 79, 1, 104, 81, 61, 112, 63, 83, 84, 59, 117, 53, 94, 91, 57, 126, 63, 89, 65, 115, 104, 121, 123, 114, 122, 120, 75, 115, 127, 121, 117, 54, 126, 122, 53, 82, 68, 80, 63, 15, 3, 5, 9, 66, 10, 14, 65, 84, 72, 8, 4, 9, 15, 88, 74, 40, 30, 16, 20, 22, 83, 25, 31, 86, 69, 91, 25, 43, 56, 60, 105, 122, 25, 45, 33, 43, 39, 96, 40, 40, 103, 118, 106, 98, 13, 57, 53, 55, 59, 124, 52, 60, 115, 97, 126, 58, 54, 39, 33, 138, 153, 254, 200, 194, 198, 200, 141, 203, 205, 128, 144, 137, 203, 197, 214, 206, 155, 141, 239, 223, 211, 213, 217, 146, 218, 222, 145, 135, 152, 216, 212, 249, 255, 168, 177, 222, 234, 254, 254, 235, 240, 244, 161, 207, 233, 224, 224, 252, 242, 246, 240, 234, 250, 240, 228, 212, 250, 252, 253, 182, 241, 230, 250, 135, 203, 132, 140, 136, 155, 170, 140, 144, 134, 147, 149, 198, 129, 150, 138, 151, 219, 153, 139, 145, 138, 146, 153, 156, 150, 145, 131, 147, 132, 128, 170, 172, 185, 167, 164, 145, 174, 190, 162, 183, 173, 164, 147, 135, 131, 173, 172, 153, 186, 168, 173, 171, 173, 185, 143, 183, 178, 188, 241, 162, 190, 185, 176, 10, 72, 73, 89, 90, 90, 94, 68, 76, 68, 0, 78, 64, 7, 84, 74, 83, 85, 76, 25, 93, 83, 83, 72, 86, 64, 16, 70, 95, 67, 92, 21, 88, 110, 105, 101, 93, 106, 98, 126, 103, 35, 67, 96, 107, 98, 118, 100, 105, 120, 125, 33, 44, 125, 44, 43, 34, 62, 38, 33, 47, 36, 57, 33, 91, 9, 91, 68, 87, 92, 15, 93, 79, 87, 6, 80, 4, 94, 80, 86, 78, 25, 30, 76, 77, 43, 20, 18, 31, 18, 3, 81, 58, 18, 17, 85, 10, 107, 41, 59, 45, 39, 56, 36, 33, 34, 110, 34, 41, 42, 39, 42, 52, 47, 57, 58, 42, 31, 61, 47, 49, 59, 36, 56, 53, 54, 122, 54, 197, 198, 203, 200, 195, 202, 222, 204, 196, 211, 211, 201, 201, 203, 193, 201, 219, 200, 221, 203, 211, 218, 207, 213, 192, 214, 195, 222, 218, 194, 192, 220, 229, 229, 252, 236, 227, 255, 227, 255, 227, 239, 244, 228, 235, 247, 235, 247, 251, 247, 199, 234, 251, 235, 232, 244, 252, 244, 227, 225, 247, 227, 253, 244, 134, 136, 154, 134, 158, 140, 131, 131, 140, 134, 131, 149, 139, 134, 131, 139, 147, 143, 141, 157, 155, 156, 147, 145, 157, 129, 157, 148, 130, 159, 155, 145
            };
            // Each byte is unmasked with a key built from its own position, so equal plain bytes
            // at different positions are stored as different values.
            for (int index = 0; index < encodedBytes.Length; index++)
            {
                // The XOR is computed as an int, and the cast keeps only the low 8 bits, so the
                // position's effect repeats every 256 bytes. Position 256 is unmasked with the
                // same key as position 0, and position 257 with the same key as position 1. The
                // constant 170 is applied to every byte alike.
                encodedBytes[index] = (byte)(encodedBytes[index] ^ index ^ 170);
            }
        }

        /// <summary>
        /// Builds one string from a byte slice and stores it in the cache slot before returning it.
        /// Offset and length count bytes, not characters, so a 12-byte slice gives 12 characters
        /// only when each byte is a single-byte UTF-8 character, and fewer otherwise.
        /// Encoding.GetString throws ArgumentOutOfRangeException when offset plus length runs past
        /// the end of the array, and the slot then stays null.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            // Reads the array as the static constructor left it. The runtime finishes that
            // constructor before any static method here runs, so the bytes are already unmasked.
            string text = Encoding.UTF8.GetString(encodedBytes, offset, length);
            // Storing the result is what lets later calls to the same getter skip decoding. The
            // slot written must be the one the calling getter reads, or the cache never hits and
            // every call decodes again.
            cachedStrings[index] = text;
            return text;
        }

        public static string GetText0()
        {
            // Every getter follows this pattern: read the slot, and only when it is null fall back
            // to Decode with the same slot number. Slice 0 covers bytes 0 to 3.
            return cachedStrings[0] ?? Decode(0, 0, 4);
        }

        public static string GetText1()
        {
            // The slices sit back to back. This one starts at 4 because slice 0 began at 0 and was
            // 4 bytes long. Every getter keeps this chain, so changing one length shifts the
            // offsets of all later slices.
            return cachedStrings[1] ?? Decode(1, 4, 4);
        }

        public static string GetText2()
        {
            return cachedStrings[2] ?? Decode(2, 8, 5);
        }

        public static string GetText3()
        {
            // A zero-length slice at offset 13, so Decode is asked for no bytes. The next slice
            // also begins at 13, since 13 plus 0 is 13.
            return cachedStrings[3] ?? Decode(3, 13, 0);
        }

        public static string GetText4()
        {
            // Starts at 13 and takes 11 bytes, ending at 24, where slice 5 begins.
            return cachedStrings[4] ?? Decode(4, 13, 11);
        }

        public static string GetText5()
        {
            return cachedStrings[5] ?? Decode(5, 24, 3);
        }

        public static string GetText6()
        {
            return cachedStrings[6] ?? Decode(6, 27, 19);
        }

        public static string GetText7()
        {
            return cachedStrings[7] ?? Decode(7, 46, 1);
        }

        public static string GetText8()
        {
            return cachedStrings[8] ?? Decode(8, 47, 19);
        }

        public static string GetText9()
        {
            return cachedStrings[9] ?? Decode(9, 66, 16);
        }

        public static string GetText10()
        {
            return cachedStrings[10] ?? Decode(10, 82, 26);
        }

        public static string GetText11()
        {
            return cachedStrings[11] ?? Decode(11, 108, 5);
        }

        public static string GetText12()
        {
            return cachedStrings[12] ?? Decode(12, 113, 7);
        }

        public static string GetText13()
        {
            return cachedStrings[13] ?? Decode(13, 120, 11);
        }

        public static string GetText14()
        {
            return cachedStrings[14] ?? Decode(14, 131, 2);
        }

        public static string GetText15()
        {
            return cachedStrings[15] ?? Decode(15, 133, 11);
        }

        public static string GetText16()
        {
            return cachedStrings[16] ?? Decode(16, 144, 12);
        }

        public static string GetText17()
        {
            return cachedStrings[17] ?? Decode(17, 156, 1);
        }

        public static string GetText18()
        {
            return cachedStrings[18] ?? Decode(18, 157, 5);
        }

        public static string GetText19()
        {
            return cachedStrings[19] ?? Decode(19, 162, 1);
        }

        public static string GetText20()
        {
            return cachedStrings[20] ?? Decode(20, 163, 4);
        }

        public static string GetText21()
        {
            return cachedStrings[21] ?? Decode(21, 167, 1);
        }

        public static string GetText22()
        {
            // Takes 36 bytes from 168 and ends at 204, where slice 23 starts.
            return cachedStrings[22] ?? Decode(22, 168, 36);
        }

        public static string GetText23()
        {
            return cachedStrings[23] ?? Decode(23, 204, 18);
        }

        public static string GetText24()
        {
            return cachedStrings[24] ?? Decode(24, 222, 16);
        }

        public static string GetText25()
        {
            // Takes 38 bytes from 238, the longest slice below offset 500, and ends at 276.
            return cachedStrings[25] ?? Decode(25, 238, 38);
        }

        public static string GetText26()
        {
            return cachedStrings[26] ?? Decode(26, 276, 12);
        }

        public static string GetText27()
        {
            // Slices 14, 27, 29, 32, 35, 38, 41, 44, 47 and 50 are each 2 bytes long and sit
            // between longer ones. Each of them still moves the next offset on by exactly 2.
            return cachedStrings[27] ?? Decode(27, 288, 2);
        }

        public static string GetText28()
        {
            return cachedStrings[28] ?? Decode(28, 290, 12);
        }

        public static string GetText29()
        {
            return cachedStrings[29] ?? Decode(29, 302, 2);
        }

        public static string GetText30()
        {
            return cachedStrings[30] ?? Decode(30, 304, 12);
        }

        public static string GetText31()
        {
            return cachedStrings[31] ?? Decode(31, 316, 9);
        }

        public static string GetText32()
        {
            return cachedStrings[32] ?? Decode(32, 325, 2);
        }

        public static string GetText33()
        {
            return cachedStrings[33] ?? Decode(33, 327, 16);
        }

        public static string GetText34()
        {
            return cachedStrings[34] ?? Decode(34, 343, 8);
        }

        public static string GetText35()
        {
            return cachedStrings[35] ?? Decode(35, 351, 2);
        }

        public static string GetText36()
        {
            return cachedStrings[36] ?? Decode(36, 353, 15);
        }

        public static string GetText37()
        {
            return cachedStrings[37] ?? Decode(37, 368, 13);
        }

        public static string GetText38()
        {
            return cachedStrings[38] ?? Decode(38, 381, 2);
        }

        public static string GetText39()
        {
            return cachedStrings[39] ?? Decode(39, 383, 29);
        }

        public static string GetText40()
        {
            return cachedStrings[40] ?? Decode(40, 412, 13);
        }

        public static string GetText41()
        {
            return cachedStrings[41] ?? Decode(41, 425, 2);
        }

        public static string GetText42()
        {
            return cachedStrings[42] ?? Decode(42, 427, 27);
        }

        public static string GetText43()
        {
            return cachedStrings[43] ?? Decode(43, 454, 14);
        }

        public static string GetText44()
        {
            return cachedStrings[44] ?? Decode(44, 468, 2);
        }

        public static string GetText45()
        {
            return cachedStrings[45] ?? Decode(45, 470, 27);
        }

        public static string GetText46()
        {
            return cachedStrings[46] ?? Decode(46, 497, 14);
        }

        public static string GetText47()
        {
            return cachedStrings[47] ?? Decode(47, 511, 2);
        }

        public static string GetText48()
        {
            return cachedStrings[48] ?? Decode(48, 513, 29);
        }

        public static string GetText49()
        {
            return cachedStrings[49] ?? Decode(49, 542, 26);
        }

        public static string GetText50()
        {
            return cachedStrings[50] ?? Decode(50, 568, 2);
        }

        public static string GetText51()
        {
            // A 1-byte slice at 570, like slices 7, 17, 19, 21 and 63. A lone byte of 128 or more
            // is not valid UTF-8 by itself, and GetString would turn it into the replacement
            // character U+FFFD.
            return cachedStrings[51] ?? Decode(51, 570, 1);
        }

        public static string GetText52()
        {
            return cachedStrings[52] ?? Decode(52, 571, 14);
        }

        public static string GetText53()
        {
            // The longest slice, 79 bytes from 585, ending at 664, where slice 54 starts.
            return cachedStrings[53] ?? Decode(53, 585, 79);
        }

        public static string GetText54()
        {
            return cachedStrings[54] ?? Decode(54, 664, 20);
        }

        public static string GetText55()
        {
            return cachedStrings[55] ?? Decode(55, 684, 13);
        }

        public static string GetText56()
        {
            return cachedStrings[56] ?? Decode(56, 697, 23);
        }

        public static string GetText57()
        {
            return cachedStrings[57] ?? Decode(57, 720, 5);
        }

        public static string GetText58()
        {
            return cachedStrings[58] ?? Decode(58, 725, 5);
        }

        public static string GetText59()
        {
            return cachedStrings[59] ?? Decode(59, 730, 6);
        }

        public static string GetText60()
        {
            return cachedStrings[60] ?? Decode(60, 736, 12);
        }

        public static string GetText61()
        {
            return cachedStrings[61] ?? Decode(61, 748, 27);
        }

        public static string GetText62()
        {
            return cachedStrings[62] ?? Decode(62, 775, 6);
        }

        public static string GetText63()
        {
            return cachedStrings[63] ?? Decode(63, 781, 1);
        }

        public static string GetText64()
        {
            return cachedStrings[64] ?? Decode(64, 782, 12);
        }

        public static string GetText65()
        {
            return cachedStrings[65] ?? Decode(65, 794, 27);
        }

        public static string GetText66()
        {
            return cachedStrings[66] ?? Decode(66, 821, 17);
        }

        public static string GetText67()
        {
            return cachedStrings[67] ?? Decode(67, 838, 21);
        }

        public static string GetText68()
        {
            return cachedStrings[68] ?? Decode(68, 859, 14);
        }

        public static string GetText69()
        {
            return cachedStrings[69] ?? Decode(69, 873, 21);
        }

        public static string GetText70()
        {
            return cachedStrings[70] ?? Decode(70, 894, 9);
        }

        public static string GetText71()
        {
            return cachedStrings[71] ?? Decode(71, 903, 24);
        }

        public static string GetText72()
        {
            return cachedStrings[72] ?? Decode(72, 927, 11);
        }

        public static string GetText73()
        {
            return cachedStrings[73] ?? Decode(73, 938, 15);
        }

        public static string GetText74()
        {
            return cachedStrings[74] ?? Decode(74, 953, 22);
        }

        public static string GetText75()
        {
            return cachedStrings[75] ?? Decode(75, 975, 11);
        }

        public static string GetText76()
        {
            return cachedStrings[76] ?? Decode(76, 986, 31);
        }

        public static string GetText77()
        {
            return cachedStrings[77] ?? Decode(77, 1017, 19);
        }

        public static string GetText78()
        {
            return cachedStrings[78] ?? Decode(78, 1036, 17);
        }

        public static string GetText79()
        {
            return cachedStrings[79] ?? Decode(79, 1053, 6);
        }

        public static string GetText80()
        {
            return cachedStrings[80] ?? Decode(80, 1059, 23);
        }

        public static string GetText81()
        {
            return cachedStrings[81] ?? Decode(81, 1082, 12);
        }

        public static string GetText82()
        {
            return cachedStrings[82] ?? Decode(82, 1094, 22);
        }

        public static string GetText83()
        {
            return cachedStrings[83] ?? Decode(83, 1116, 4);
        }

        public static string GetText84()
        {
            return cachedStrings[84] ?? Decode(84, 1120, 3);
        }

        public static string GetText85()
        {
            return cachedStrings[85] ?? Decode(85, 1123, 36);
        }

        public static string GetText86()
        {
            return cachedStrings[86] ?? Decode(86, 1159, 5);
        }

        public static string GetText87()
        {
            return cachedStrings[87] ?? Decode(87, 1164, 5);
        }

        public static string GetText88()
        {
            return cachedStrings[88] ?? Decode(88, 1169, 5);
        }

        public static string GetText89()
        {
            return cachedStrings[89] ?? Decode(89, 1174, 5);
        }

        public static string GetText90()
        {
            // Slices 86 to 93 are each 5 bytes long, so their offsets step by 5, from 1159 up to
            // 1194.
            return cachedStrings[90] ?? Decode(90, 1179, 5);
        }

        public static string GetText91()
        {
            return cachedStrings[91] ?? Decode(91, 1184, 5);
        }

        public static string GetText92()
        {
            return cachedStrings[92] ?? Decode(92, 1189, 5);
        }

        public static string GetText93()
        {
            return cachedStrings[93] ?? Decode(93, 1194, 5);
        }

        public static string GetText94()
        {
            return cachedStrings[94] ?? Decode(94, 1199, 8);
        }

        public static string GetText95()
        {
            return cachedStrings[95] ?? Decode(95, 1207, 12);
        }

        public static string GetText96()
        {
            return cachedStrings[96] ?? Decode(96, 1219, 17);
        }

        public static string GetText97()
        {
            return cachedStrings[97] ?? Decode(97, 1236, 17);
        }

        public static string GetText98()
        {
            return cachedStrings[98] ?? Decode(98, 1253, 12);
        }

        public static string GetText99()
        {
            return cachedStrings[99] ?? Decode(99, 1265, 17);
        }

        public static string GetText100()
        {
            return cachedStrings[100] ?? Decode(100, 1282, 17);
        }

        public static string GetText101()
        {
            return cachedStrings[101] ?? Decode(101, 1299, 17);
        }

        public static string GetText102()
        {
            return cachedStrings[102] ?? Decode(102, 1316, 20);
        }

        public static string GetText103()
        {
            return cachedStrings[103] ?? Decode(103, 1336, 14);
        }

        public static string GetText104()
        {
            return cachedStrings[104] ?? Decode(104, 1350, 18);
        }

        public static string GetText105()
        {
            return cachedStrings[105] ?? Decode(105, 1368, 19);
        }

        public static string GetPluginName()
        {
            // From slot 106 the getters drop the numbered naming. These five feed the name,
            // description, id and author fields of PluginAssemblyInfo, which calls them each time
            // one of its properties is read. The cache means only the first read decodes.
            return cachedStrings[106] ?? Decode(106, 1387, 12);
        }

        public static string GetPluginDescription()
        {
            // Takes 58 bytes from 1399, the second longest slice, and ends at 1457, where the id
            // slice begins.
            return cachedStrings[107] ?? Decode(107, 1399, 58);
        }

        public static string GetPluginId()
        {
            // PluginAssemblyInfo passes this string to the Guid constructor, which throws
            // FormatException if the text is not a valid Guid. The slice is 36 bytes, the length
            // of a Guid written as 32 hex digits with four hyphens.
            return cachedStrings[108] ?? Decode(108, 1457, 36);
        }

        public static string GetAuthorName()
        {
            return cachedStrings[109] ?? Decode(109, 1493, 25);
        }

        public static string GetAuthorContact()
        {
            // Ends at 1538, where the resource-key slices used by ImageResources begin.
            return cachedStrings[110] ?? Decode(110, 1518, 20);
        }

        public static string GetText111()
        {
            // GetText111 to GetText124 give the keys that ImageResources passes to
            // ResourceManager.GetObject. LoadIcon01 uses this one, and so on in order up to
            // LoadIcon14 with GetText124. A key with no matching entry makes GetObject return
            // null, and the Bitmap cast then passes that null on.
            return cachedStrings[111] ?? Decode(111, 1538, 6);
        }

        public static string GetText112()
        {
            // Only 3 bytes, the shortest resource key, used by LoadIcon02.
            return cachedStrings[112] ?? Decode(112, 1544, 3);
        }

        public static string GetText113()
        {
            return cachedStrings[113] ?? Decode(113, 1547, 4);
        }

        public static string GetText114()
        {
            return cachedStrings[114] ?? Decode(114, 1551, 5);
        }

        public static string GetText115()
        {
            return cachedStrings[115] ?? Decode(115, 1556, 4);
        }

        public static string GetText116()
        {
            return cachedStrings[116] ?? Decode(116, 1560, 10);
        }

        public static string GetText117()
        {
            return cachedStrings[117] ?? Decode(117, 1570, 8);
        }

        public static string GetText118()
        {
            // Takes 16 bytes from 1578, the longest of the fourteen resource-key slices, and
            // serves LoadIcon08.
            return cachedStrings[118] ?? Decode(118, 1578, 16);
        }

        public static string GetText119()
        {
            return cachedStrings[119] ?? Decode(119, 1594, 7);
        }

        public static string GetText120()
        {
            return cachedStrings[120] ?? Decode(120, 1601, 4);
        }

        public static string GetText121()
        {
            return cachedStrings[121] ?? Decode(121, 1605, 7);
        }

        public static string GetText122()
        {
            return cachedStrings[122] ?? Decode(122, 1612, 9);
        }

        public static string GetText123()
        {
            return cachedStrings[123] ?? Decode(123, 1621, 5);
        }

        public static string GetText124()
        {
            // The last slice, 6 bytes from 1626, so the chain of slices ends at offset 1632.
            return cachedStrings[124] ?? Decode(124, 1626, 6);
        }
    }
}
