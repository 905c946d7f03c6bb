using System;

namespace LansaBex
{
    internal class PrintHandler
    {
        internal void print(string filename, string printer, short copies, string password, AgentLogger logger)
        {
            throw new NotImplementedException("PrintHandler: issue \"ElneVio: PdfPrint and printing, and the agent's print commands\"");
        }
    }
}
