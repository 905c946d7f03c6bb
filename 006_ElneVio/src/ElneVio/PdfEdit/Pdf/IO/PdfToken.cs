using System;
using PdfEdit.Pdf.IO;

namespace ElneVio.PdfEdit.Pdf.IO
{
    /// <summary>
    /// Pdf content parsing token; it contains location 
    /// information of the token within the PDF stream.
    /// </summary>
    public class PdfToken
    {
        /// <summary>
        /// Token
        /// </summary>
        private String mToken = null;
        /// <summary>
        /// Position
        /// </summary>
        private int mPosition;
        /// <summary>
        /// Token type
        /// </summary>
        private Symbol mTokenType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="token">Token value</param>
        /// <param name="position">Absolute position of token in pdf stream</param>
        /// <param name="tokenType">Token type</param>
        public PdfToken(String token, int position, Symbol tokenType)
        {
            this.Token = token;
            this.Position = position;
            this.TokenType = tokenType;
        }

        /// <summary>
        /// Token value
        /// </summary>
        public string Token
        {
            get { return mToken; }
            set { mToken = value; }
        }
        /// <summary>
        /// Absolute position of token in pdf stream
        /// </summary>
        public int Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }
        /// <summary>
        /// Token type
        /// </summary>
        public Symbol TokenType
        {
            get { return mTokenType; }
            set { mTokenType = value; }
        }

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>Token type and token value</returns>
        public override string ToString()
        {
            return this.TokenType + " : " + this.Token;
        }
    }
}
