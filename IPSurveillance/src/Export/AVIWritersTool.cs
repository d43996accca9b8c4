/*
 * Converts between four-character codes and 32-bit integers in little-endian order, with the first
 * character in the lowest byte, and turns int and short values into little-endian byte arrays for
 * writing. The chunk writers also use FourCCToByteArray for plain integers such as sizes and
 * offsets.
 */
using System;
using Microsoft.Win32;
using System.Security.Principal;  

namespace IPSurveillance.Export{
    internal class AVIWritersTool {
        
        /// <summary>
        /// Each byte, lowest first, becomes one character, so ToFourCC("avih") followed by
        /// FromFourCC gives back "avih".
        /// </summary>
        public static string FromFourCC(int FourCC) {
            char[] FourCCChr = new char[4];
            FourCCChr[0] =(char) (FourCC & 0xFF);
            FourCCChr[1] =(char) ((FourCC >>8 ) & 0xFF);
            FourCCChr[2] =(char) ((FourCC >> 16) & 0xFF);
            FourCCChr[3] =(char) ((FourCC >>24 ) & 0xFF);
            return new string(FourCCChr);
        }

        public static byte[] FourCCToByteArray(int FourCC){
            byte[] b = new byte[4];

            b[0] =(byte) (FourCC & 0xFF);
            b[1] =(byte) ((FourCC >>8 ) & 0xFF);
            b[2] =(byte) ((FourCC >>16 ) & 0xFF);
            b[3] =(byte) ((FourCC >> 24) & 0xFF);

            return b;
        }

        /// <summary>
        /// Writes a short as two bytes, low byte first.
        /// </summary>
        public static byte[] TwoCCToByteArray(short TwoCC){
            byte[] b = new byte[2];

            b[0] =(byte) (TwoCC & 0xFF);
            b[1] =(byte) ((TwoCC >>8 ) & 0xFF);

            return b;
        }

        /// <summary>
        /// Throws unless the string has exactly four characters; each character fills one byte,
        /// from lowest to highest.
        /// </summary>
        public static int ToFourCC(string FourCC) {
            if (FourCC.Length !=4) throw new Exception("FourCC strings must be 4 characters long " + FourCC);
            int fourCCInt32 = (FourCC[3] <<24) | (FourCC[2] << 16) | (FourCC[1] <<8 ) | FourCC[0];
            return fourCCInt32;
        }

        public static int ToFourCC(char[] FourCC) {
            if (FourCC.Length !=4) throw new Exception("FourCC char arrays must be 4 characters long " + new string(FourCC));
            int fourCCInt32 = (((int) FourCC[3]) <<24) | (((int)FourCC[2]) << 16) | (((int)FourCC[1]) <<8 ) | ((int)FourCC[0]);
            return fourCCInt32;
        }

        public static int ToFourCC(byte[] FourCC) {
            if (FourCC.Length !=4) throw new Exception("FourCC byte arrays must be 4 characters long ");
            int fourCCInt32 = (((int) FourCC[3]) <<24) | (((int)FourCC[2]) << 16) | (((int)FourCC[1]) <<8 ) | ((int)FourCC[0]);
            return fourCCInt32;
        }

        /// <summary>
        /// Packs c0 into the lowest byte and c3 into the highest, matching the other overloads.
        /// </summary>
        public static int ToFourCC(char c0, char c1, char c2, char c3) {
            int fourCCInt32 = (((int) c3) <<24) | (((int)c2) << 16) | (((int)c1) <<8 ) | ((int)c0);
            return fourCCInt32;
        }
    }
}
