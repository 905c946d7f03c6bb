/*
 * Builds deflate blocks and writes them through a BitWriter. Callers feed symbols with AddLiteral
 * and AddMatch, which record each symbol and count frequencies until the 16384-entry buffer fills,
 * then call FlushBlock. FlushBlock builds Huffman trees from the counts and estimates the bit cost
 * of a dynamic-code block and a fixed-code block. It writes a stored block, a fixed-code block or
 * a dynamic-code block, whichever is smallest, then resets all state for the next block. The
 * nested HuffmanTree holds the frequencies, lengths and codes for one alphabet and writes its
 * symbols through the owning encoder's writer.
 */
using System;
using System.Linq;

internal sealed class DeflateEncoder
{
    /// <summary>
    /// The order in which the lengths of the code-length alphabet are sent in a dynamic header.
    /// FlushBlock trims entries from the end of this order, so lengths that are often zero sit
    /// last.
    /// </summary>
    private static readonly int[] BitLengthOrder;

    /// <summary>
    /// The bit reversal of each 4-bit value; for example, 1 (0001) maps to 8 (1000). ReverseBits16
    /// uses it to reverse a 16-bit code one nibble at a time.
    /// </summary>
    private static readonly byte[] BitReverseNibbles;

    /// <summary>
    /// Fixed literal/length codes, stored bit-reversed like every code this class writes, with
    /// lengths in the parallel array below.
    /// </summary>
    private static short[] StaticLiteralCodes;

    private static byte[] StaticLiteralLengths;

    private static short[] StaticDistanceCodes;

    private static byte[] StaticDistanceLengths;

    public BitWriter Writer;

    private DeflateEncoder.HuffmanTree literalTree;

    private DeflateEncoder.HuffmanTree distanceTree;

    private DeflateEncoder.HuffmanTree bitLengthTree;

    /// <summary>
    /// A parallel buffer to literalBuffer. An entry of 0 marks a literal; otherwise the entry holds
    /// the match distance.
    /// </summary>
    private short[] distanceBuffer;

    /// <summary>
    /// Holds the literal byte, or the match length minus 3, for each buffered symbol.
    /// </summary>
    private byte[] literalBuffer;

    private int bufferIndex;

    /// <summary>
    /// The total extra bits that match lengths and distances in the current block will need. It is
    /// added to both cost estimates in FlushBlock.
    /// </summary>
    private int extraBits;

    static DeflateEncoder()
    {
        DeflateEncoder.BitLengthOrder = new int[]
        {
            16,
            17,
            18,
            0,
            8,
            7,
            9,
            6,
            10,
            5,
            11,
            4,
            12,
            3,
            13,
            2,
            14,
            1,
            15
        };
        DeflateEncoder.BitReverseNibbles = new byte[]
        {
            0,
            8,
            4,
            12,
            2,
            10,
            6,
            14,
            1,
            9,
            5,
            13,
            3,
            11,
            7,
            15
        };
        DeflateEncoder.StaticLiteralCodes = new short[286];
        DeflateEncoder.StaticLiteralLengths = new byte[286];
        int index = 0;
        while (index < 144)
        {
            // Literals 0 to 143 get 8-bit codes starting at 48. The shift places the code in the
            // top bits before reversal; for example, literal 0 gives 0x3000, which reverses to
            // 0x000C.
            DeflateEncoder.StaticLiteralCodes[index] = DeflateEncoder.ReverseBits16((48 + index) << 8);
            DeflateEncoder.StaticLiteralLengths[index++] = 8;
        }
        while (index < 256)
        {
            // Literals 144 to 255 get 9-bit codes starting at 400.
            DeflateEncoder.StaticLiteralCodes[index] = DeflateEncoder.ReverseBits16((256 + index) << 7);
            DeflateEncoder.StaticLiteralLengths[index++] = 9;
        }
        while (index < 280)
        {
            // Symbols 256 to 279 get 7-bit codes starting at 0.
            DeflateEncoder.StaticLiteralCodes[index] = DeflateEncoder.ReverseBits16((-256 + index) << 9);
            DeflateEncoder.StaticLiteralLengths[index++] = 7;
        }
        while (index < 286)
        {
            // Symbols 280 to 285 get 8-bit codes starting at 192.
            DeflateEncoder.StaticLiteralCodes[index] = DeflateEncoder.ReverseBits16((-88 + index) << 8);
            DeflateEncoder.StaticLiteralLengths[index++] = 8;
        }
        DeflateEncoder.StaticDistanceCodes = new short[30];
        DeflateEncoder.StaticDistanceLengths = new byte[30];
        index = 0;
        while (index < 30)
        {
            // All 30 fixed distance codes are 5 bits long and equal their index.
            DeflateEncoder.StaticDistanceCodes[index] = DeflateEncoder.ReverseBits16(index << 11);
            DeflateEncoder.StaticDistanceLengths[index] = 5;
            index++;
        }
    }

    public DeflateEncoder(BitWriter writer)
    {
        this.Writer = writer;
        // The alphabet sizes are 286, 30 and 19. The minimum code counts of 257, 1 and 4 are the
        // amounts WriteTreeHeader subtracts in the header fields. The maximum lengths are 15, 15
        // and 7.
        this.literalTree = new DeflateEncoder.HuffmanTree(this, 286, 257, 15);
        this.distanceTree = new DeflateEncoder.HuffmanTree(this, 30, 1, 15);
        this.bitLengthTree = new DeflateEncoder.HuffmanTree(this, 19, 4, 7);
        this.distanceBuffer = new short[16384];
        this.literalBuffer = new byte[16384];
    }

    public void ResetBlock()
    {
        this.bufferIndex = 0;
        this.extraBits = 0;
        this.literalTree.Reset();
        this.distanceTree.Reset();
        this.bitLengthTree.Reset();
    }

    /// <summary>
    /// Must run after FlushBlock has built all three trees, because GenerateCodes depends on the
    /// CodeLengths and bitLengthCounts that BuildTree leaves behind. The method writes the three
    /// counts, then the lengths of the code-length codes in BitLengthOrder, then the run-length
    /// coded lengths of the literal and distance trees.
    /// </summary>
    public void WriteTreeHeader(int bitLengthCodeCount)
    {
        this.bitLengthTree.GenerateCodes();
        this.literalTree.GenerateCodes();
        this.distanceTree.GenerateCodes();
        this.Writer.bnx(this.literalTree.NumCodes - 257, 5);
        this.Writer.bnx(this.distanceTree.NumCodes - 1, 5);
        this.Writer.bnx(bitLengthCodeCount - 4, 4);
        for (int i = 0; i < bitLengthCodeCount; i++)
        {
            this.Writer.bnx((int)this.bitLengthTree.CodeLengths[DeflateEncoder.BitLengthOrder[i]], 3);
        }
        this.literalTree.WriteCodeLengths(this.bitLengthTree);
        this.distanceTree.WriteCodeLengths(this.bitLengthTree);
    }

    public void WriteCompressedData()
    {
        for (int i = 0; i < this.bufferIndex; i++)
        {
            int literal = this.literalBuffer[i] & 255;
            int distance = this.distanceBuffer[i];
            // A stored distance of 0 marks a literal. The post-decrement turns a real distance
            // into the zero-based value that GetDistanceCode expects, matching the distance - 1
            // used in AddMatch.
            if (distance-- != 0)
            {
                int lengthCode = DeflateEncoder.GetLengthCode(literal);
                this.literalTree.WriteSymbol(lengthCode);
                // Length codes 265 to 284 carry (code - 261) / 4 extra bits; for example, code 269
                // carries 2 bits. Codes below 265 yield 0 or -1, and 285 yields 6, so the range
                // check skips all of them.
                int lengthExtraBits = (lengthCode - 261) / 4;
                if (lengthExtraBits > 0 && lengthExtraBits <= 5)
                {
                    this.Writer.bnx(literal & (1 << lengthExtraBits) - 1, lengthExtraBits);
                }
                int distanceCode = DeflateEncoder.GetDistanceCode(distance);
                this.distanceTree.WriteSymbol(distanceCode);
                // Distance codes from 4 upward carry code / 2 - 1 extra bits; for example, code 6
                // carries 2. Codes 0 to 3 yield -1 or 0 and write nothing.
                int distanceExtraBits = distanceCode / 2 - 1;
                if (distanceExtraBits > 0)
                {
                    this.Writer.bnx(distance & (1 << distanceExtraBits) - 1, distanceExtraBits);
                }
            }
            else
            {
                this.literalTree.WriteSymbol(literal);
            }
        }
        // Every compressed block ends with symbol 256. FlushBlock counted it in advance so that it
        // has a code.
        this.literalTree.WriteSymbol(256);
    }

    public void WriteStoredBlock(byte[] data, int offset, int length, bool lastBlock)
    {
        // The 3-bit header is block type 0 plus the final-block flag. Deflate's stored block then
        // expects byte alignment, the 16-bit length, its ones' complement and the raw bytes, which
        // is the order of the calls below.
        this.Writer.bnx((!lastBlock) ? 0 : 1, 3);
        this.Writer.bnw();
        this.Writer.bns(length);
        this.Writer.bns(~length);
        this.Writer.bnu(data, offset, length);
        this.ResetBlock();
    }

    public void FlushBlock(byte[] data, int offset, int length, bool lastBlock)
    {
        // Counts one end-of-block symbol so that the tree assigns it a code before the codes are
        // built.
        this.literalTree.Frequencies[256]++;
        this.literalTree.BuildTree();
        this.distanceTree.BuildTree();
        this.literalTree.ScanCodeLengths(this.bitLengthTree);
        this.distanceTree.ScanCodeLengths(this.bitLengthTree);
        this.bitLengthTree.BuildTree();
        // At least 4 code-length lengths are always sent. The loop finds the last position in
        // BitLengthOrder whose length is nonzero; if that position is 12, the count becomes 13.
        int bitLengthCodeCount = 4;
        for (int i = 18; i > bitLengthCodeCount; i--)
        {
            if (this.bitLengthTree.CodeLengths[DeflateEncoder.BitLengthOrder[i]] > 0)
            {
                bitLengthCodeCount = i + 1;
            }
        }
        // The estimate is 14 bits for the three count fields (5 + 5 + 4) plus 3 bits per sent
        // code-length length, then the coded tree lengths, the data symbols and the extra bits.
        int optimalLength = 14 + bitLengthCodeCount * 3 + this.bitLengthTree.ComputeEncodedLength() + this.literalTree.ComputeEncodedLength() + this.distanceTree.ComputeEncodedLength() + this.extraBits;
        int staticLength = this.extraBits;
        for (int j = 0; j < 286; j++)
        {
            staticLength += (int)(this.literalTree.Frequencies[j] * (short)DeflateEncoder.StaticLiteralLengths[j]);
        }
        for (int k = 0; k < 30; k++)
        {
            staticLength += (int)(this.distanceTree.Frequencies[k] * (short)DeflateEncoder.StaticDistanceLengths[k]);
        }
        // On a tie the fixed codes win, because the test below checks for equality with
        // staticLength.
        if (optimalLength >= staticLength)
        {
            optimalLength = staticLength;
        }
        // A stored block is chosen only when raw input is available (offset >= 0) and the length
        // plus 4 header bytes is under the best estimate in bytes. For example, 100 bytes
        // estimated at 900 bits (112 bytes) are stored, because 104 < 112.
        if (offset >= 0 && length + 4 < optimalLength >> 3)
        {
            this.WriteStoredBlock(data, offset, length, lastBlock);
            return;
        }
        if (optimalLength == staticLength)
        {
            // The header value is the block type shifted left by one plus the final flag: 2 or 3
            // for fixed codes here, and 4 or 5 for dynamic codes below.
            this.Writer.bnx(2 + ((!lastBlock) ? 0 : 1), 3);
            // The fixed tables replace any built codes, and GenerateCodes is not called on this
            // path.
            this.literalTree.SetCodes(DeflateEncoder.StaticLiteralCodes, DeflateEncoder.StaticLiteralLengths);
            this.distanceTree.SetCodes(DeflateEncoder.StaticDistanceCodes, DeflateEncoder.StaticDistanceLengths);
            this.WriteCompressedData();
            this.ResetBlock();
            return;
        }
        this.Writer.bnx(4 + ((!lastBlock) ? 0 : 1), 3);
        this.WriteTreeHeader(bitLengthCodeCount);
        this.WriteCompressedData();
        this.ResetBlock();
    }

    public bool IsBufferFull()
    {
        // The limit matches the buffer size; a true result tells the caller to flush before adding
        // another symbol.
        return this.bufferIndex >= 16384;
    }

    public bool AddLiteral(int literal)
    {
        this.distanceBuffer[this.bufferIndex] = 0;
        this.literalBuffer[this.bufferIndex++] = (byte)literal;
        this.literalTree.Frequencies[literal]++;
        return this.IsBufferFull();
    }

    public bool AddMatch(int distance, int length)
    {
        this.distanceBuffer[this.bufferIndex] = (short)distance;
        // Storing length - 3 in one byte maps match lengths 3 to 258 onto 0 to 255.
        this.literalBuffer[this.bufferIndex++] = (byte)(length - 3);
        int lengthCode = DeflateEncoder.GetLengthCode(length - 3);
        this.literalTree.Frequencies[lengthCode]++;
        // Uses the same extra-bit rule and range as WriteCompressedData, so the estimate matches
        // what is actually written.
        if (lengthCode >= 265 && lengthCode < 285)
        {
            this.extraBits += (lengthCode - 261) / 4;
        }
        // Converts the distance to zero-based, matching the decrement in WriteCompressedData.
        int distanceCode = DeflateEncoder.GetDistanceCode(distance - 1);
        this.distanceTree.Frequencies[distanceCode]++;
        if (distanceCode >= 4)
        {
            this.extraBits += distanceCode / 2 - 1;
        }
        return this.IsBufferFull();
    }

    public static short ReverseBits16(int value)
    {
        // Swaps the nibble positions and reverses each nibble through the table. For example,
        // 0x0001 becomes 0x8000.
        return (short)(DeflateEncoder.BitReverseNibbles[value & 15] << 12 | DeflateEncoder.BitReverseNibbles[value >> 4 & 15] << 8 | DeflateEncoder.BitReverseNibbles[value >> 8 & 15] << 4 | DeflateEncoder.BitReverseNibbles[value >> 12]);
    }

    private static int GetLengthCode(int length)
    {
        // Length value 255 (a match of 258) has its own code, 285, with no extra bits.
        if (length == 255)
        {
            return 285;
        }
        int code = 257;
        // Each halving past 8 moves up 4 codes. For example, a value of 10 (a match of 13) halves
        // to 5 at code 261, giving 266.
        while (length >= 8)
        {
            length >>= 1;
            code += 4;
        }
        return code + length;
    }

    private static int GetDistanceCode(int distance)
    {
        int code = 0;
        // Each halving adds 2 codes. For example, zero-based distance 5 halves to 2, giving code
        // 4.
        while (distance >= 4)
        {
            distance >>= 1;
            code += 2;
        }
        return code + distance;
    }

    /// <summary>
    /// Holds one alphabet's symbol frequencies, code lengths and bit-reversed codes, and writes its
    /// symbols through the owning encoder's writer.
    /// </summary>
    private sealed class HuffmanTree
    {
        public short[] Frequencies;

        public byte[] CodeLengths;

        /// <summary>
        /// The lowest value NumCodes may take, so that header fields computed as NumCodes minus
        /// this value never go negative.
        /// </summary>
        public int MinCount;

        /// <summary>
        /// The number of symbols whose lengths are sent: one past the highest used symbol, but at
        /// least MinCount.
        /// </summary>
        public int NumCodes;

        private short[] codes;

        /// <summary>
        /// Entry n counts the symbols whose code length is n + 1. BuildLength fills it and
        /// GenerateCodes reads it.
        /// </summary>
        private int[] bitLengthCounts;

        private int maxLength;

        private DeflateEncoder encoder;

        public HuffmanTree(DeflateEncoder encoder, int elementCount, int minCount, int maxLength)
        {
            this.encoder = encoder;
            this.MinCount = minCount;
            this.maxLength = maxLength;
            this.Frequencies = new short[elementCount];
            this.bitLengthCounts = new int[maxLength];
        }

        public void Reset()
        {
            for (int i = 0; i < this.Frequencies.Length; i++)
            {
                this.Frequencies[i] = 0;
            }
            // Clears the codes and lengths so that a later block cannot reuse them without
            // rebuilding.
            this.codes = null;
            this.CodeLengths = null;
        }

        public void WriteSymbol(int code)
        {
            this.encoder.Writer.bnx((int)this.codes[code] & 65535, (int)this.CodeLengths[code]);
        }

        /// <summary>
        /// Throws when any frequency is nonzero, and does nothing when the tree holds no counts.
        /// </summary>
        public void ThrowIfUsed()
        {
            bool empty = true;
            for (int i = 0; i < this.Frequencies.Length; i++)
            {
                if (this.Frequencies[i] != 0)
                {
                    empty = false;
                }
            }
            if (!empty)
            {
                throw new ProcessingException(ResourceStrings.Lookup(-1509006036));
            }
        }

        public void SetCodes(short[] staticCodes, byte[] staticLengths)
        {
            this.codes = staticCodes;
            this.CodeLengths = staticLengths;
        }

        public void GenerateCodes()
        {
            // Assigns canonical codes aligned to the top of 16 bits. With two length-2 symbols,
            // they get 0x0000 and 0x4000, and the first length-3 symbol starts at 0x8000. Each
            // code is then reversed.
            int[] nextCode = new int[this.maxLength];
            int code = 0;
            this.codes = new short[this.Frequencies.Length];
            for (int bits = 0; bits < this.maxLength; bits++)
            {
                nextCode[bits] = code;
                code += this.bitLengthCounts[bits] << 15 - bits;
            }
            for (int i = 0; i < this.NumCodes; i++)
            {
                int length = this.CodeLengths[i];
                if (length > 0)
                {
                    this.codes[i] = DeflateEncoder.ReverseBits16(nextCode[length - 1]);
                    nextCode[length - 1] += 1 << 16 - length;
                }
            }
        }

        /// <summary>
        /// Builds a min-heap of used symbols by frequency, pads it to at least two leaves, and
        /// merges the two smallest nodes until one root remains. Node values pack the frequency
        /// above the low 8 bits and the subtree depth in those low bits, so ties go to the
        /// shallower subtree. BuildLength then turns the node tree into code lengths.
        /// </summary>
        public void BuildTree()
        {
            int count = this.Frequencies.Length;
            int[] heap = new int[count];
            int heapLength = 0;
            int maxCode = 0;
            for (int i = 0; i < count; i++)
            {
                int frequency = this.Frequencies[i];
                if (frequency != 0)
                {
                    int position = heapLength++;
                    int parent;
                    while (position > 0 && this.Frequencies[heap[parent = (position - 1) / 2]] > frequency)
                    {
                        heap[position] = heap[parent];
                        position = parent;
                    }
                    heap[position] = i;
                    maxCode = i;
                }
            }
            // Deflate needs at least two codes. If maxCode is below 2, the filler is one past it;
            // otherwise symbol 0 is used. For example, if only symbol 5 is used, 0 is added with
            // zero frequency.
            while (heapLength < 2)
            {
                int filler;
                if (maxCode < 2)
                {
                    filler = maxCode + 1;
                    maxCode = filler;
                }
                else
                {
                    filler = 0;
                }
                heap[heapLength++] = filler;
            }
            this.NumCodes = Math.Max(maxCode + 1, this.MinCount);
            int leafCount = heapLength;
            // Stores two slots per node, and a tree with n leaves has 2n - 1 nodes. A leaf stores
            // (symbol, -1); an internal node stores the indexes of its two children. Children are
            // always created before their parent.
            int[] children = new int[4 * heapLength - 2];
            int[] values = new int[2 * heapLength - 1];
            int nodeCount = leafCount;
            for (int j = 0; j < heapLength; j++)
            {
                int leaf = heap[j];
                children[2 * j] = leaf;
                children[2 * j + 1] = -1;
                // Leaves start with a depth of 0 in the low byte.
                values[j] = this.Frequencies[leaf] << 8;
                heap[j] = j;
            }
            do
            {
                // Pops the smallest node. The gap at the root is filled by pulling up the smaller
                // child along one path and then sifting the former last element back up into
                // place.
                int first = heap[0];
                int last = heap[heapLength = heapLength - 1];
                int parentPosition = 0;
                int path;
                for (int k = 1; k < heapLength; k = k * 2 + 1)
                {
                    if (k + 1 < heapLength && values[heap[k]] > values[heap[k + 1]])
                    {
                        k++;
                    }
                    heap[parentPosition] = heap[k];
                    parentPosition = k;
                }
                int lastValue = values[last];
                while ((path = parentPosition) > 0 && values[heap[parentPosition = (path - 1) / 2]] > lastValue)
                {
                    heap[path] = heap[parentPosition];
                }
                heap[path] = last;
                // The second-smallest node is now at the root. It is replaced in place by the new
                // parent rather than popped.
                int second = heap[0];
                last = nodeCount++;
                children[2 * last] = first;
                children[2 * last + 1] = second;
                int minDepth = Math.Min(values[first] & 255, values[second] & 255);
                // The low bytes add to da + db; subtracting the smaller and adding 1 leaves the
                // deeper child's depth plus 1. For example, children of depth 0 and 2 give a
                // parent of depth 3.
                values[last] = (lastValue = values[first] + values[second] - minDepth + 1);
                parentPosition = 0;
                for (int l = 1; l < heapLength; l = parentPosition * 2 + 1)
                {
                    if (l + 1 < heapLength && values[heap[l]] > values[heap[l + 1]])
                    {
                        l++;
                    }
                    heap[parentPosition] = heap[l];
                    parentPosition = l;
                }
                while ((path = parentPosition) > 0 && values[heap[parentPosition = (path - 1) / 2]] > lastValue)
                {
                    heap[path] = heap[parentPosition];
                }
                heap[path] = last;
            }
            while (heapLength > 1);
            // The root must be the last node created, at index 2n - 2; anything else means the
            // heap was corrupted.
            if (heap[0] != children.Length / 2 - 1)
            {
                throw new ProcessingException(ResourceStrings.Lookup(-1509005999));
            }
            this.BuildLength(children);
        }

        /// <summary>
        /// Counts the bits this block's symbols need under the current CodeLengths. FlushBlock
        /// calls it only after BuildTree has set those lengths.
        /// </summary>
        public int ComputeEncodedLength()
        {
            int length = 0;
            for (int i = 0; i < this.Frequencies.Length; i++)
            {
                length += this.Frequencies[i] * this.CodeLengths[i];
            }
            return length;
        }

        /// <summary>
        /// Mirrors WriteCodeLengths step for step but counts code-length symbols instead of writing
        /// them. The two methods must stay in step, or WriteCodeLengths would emit symbols that
        /// have no code.
        /// </summary>
        public void ScanCodeLengths(DeflateEncoder.HuffmanTree bitLengthTree)
        {
            int currentLength = -1;
            int index = 0;
            while (index < this.NumCodes)
            {
                int repeatCount = 1;
                int nextLength = this.CodeLengths[index];
                int maxRepeat;
                int minRepeat;
                if (nextLength == 0)
                {
                    maxRepeat = 138;
                    minRepeat = 3;
                }
                else
                {
                    maxRepeat = 6;
                    minRepeat = 3;
                    // A nonzero length that starts a new run is sent once as itself, and the
                    // copies after it can then use code 16. For example, five 8s become one 8 and
                    // code 16 with 4 repeats.
                    if (currentLength != nextLength)
                    {
                        bitLengthTree.Frequencies[nextLength] += 1;
                        repeatCount = 0;
                    }
                }
                currentLength = nextLength;
                index++;
                while (index < this.NumCodes && currentLength == this.CodeLengths[index])
                {
                    index++;
                    if (++repeatCount >= maxRepeat)
                    {
                        break;
                    }
                }
                // Runs shorter than 3 are sent as individual lengths.
                if (repeatCount < minRepeat)
                {
                    bitLengthTree.Frequencies[currentLength] += (short)repeatCount;
                }
                else if (currentLength != 0)
                {
                    bitLengthTree.Frequencies[16] += 1;
                }
                else if (repeatCount <= 10)
                {
                    bitLengthTree.Frequencies[17] += 1;
                }
                else
                {
                    bitLengthTree.Frequencies[18] += 1;
                }
            }
        }

        public void WriteCodeLengths(DeflateEncoder.HuffmanTree bitLengthTree)
        {
            int currentLength = -1;
            int index = 0;
            while (index < this.NumCodes)
            {
                int repeatCount = 1;
                int nextLength = this.CodeLengths[index];
                int maxRepeat;
                int minRepeat;
                if (nextLength == 0)
                {
                    maxRepeat = 138;
                    minRepeat = 3;
                }
                else
                {
                    maxRepeat = 6;
                    minRepeat = 3;
                    if (currentLength != nextLength)
                    {
                        bitLengthTree.WriteSymbol(nextLength);
                        repeatCount = 0;
                    }
                }
                currentLength = nextLength;
                index++;
                while (index < this.NumCodes && currentLength == this.CodeLengths[index])
                {
                    index++;
                    if (++repeatCount >= maxRepeat)
                    {
                        break;
                    }
                }
                if (repeatCount < minRepeat)
                {
                    while (repeatCount-- > 0)
                    {
                        bitLengthTree.WriteSymbol(currentLength);
                    }
                }
                else if (currentLength != 0)
                {
                    bitLengthTree.WriteSymbol(16);
                    // The extra bits are 2 bits for 3 to 6 repeats, 3 bits for 3 to 10 zeros, and
                    // 7 bits for 11 to 138 zeros. For example, 20 zeros are written as code 18
                    // followed by 9.
                    this.encoder.Writer.bnx(repeatCount - 3, 2);
                }
                else if (repeatCount <= 10)
                {
                    bitLengthTree.WriteSymbol(17);
                    this.encoder.Writer.bnx(repeatCount - 3, 3);
                }
                else
                {
                    bitLengthTree.WriteSymbol(18);
                    this.encoder.Writer.bnx(repeatCount - 11, 7);
                }
            }
        }

        /// <summary>
        /// Assigns depths by walking the nodes from the root downward. Because children are created
        /// before parents, the reverse order visits each parent first. Depths are clamped to
        /// maxLength and each clamp is counted. If any overflow occurred, the per-length counts are
        /// rebalanced and lengths are reassigned to the leaves.
        /// </summary>
        private void BuildLength(int[] children)
        {
            this.CodeLengths = new byte[this.Frequencies.Length];
            int nodeCount = children.Length / 2;
            int leafCount = (nodeCount + 1) / 2;
            int overflow = 0;
            for (int i = 0; i < this.maxLength; i++)
            {
                this.bitLengthCounts[i] = 0;
            }
            int[] lengths = new int[nodeCount];
            // The root is the last node and has depth 0.
            lengths[nodeCount - 1] = 0;
            for (int j = nodeCount - 1; j >= 0; j--)
            {
                if (children[2 * j + 1] != -1)
                {
                    int bitLength = lengths[j] + 1;
                    // Clamping to maxLength keeps codes within the limit but overfills that
                    // length. The overflow count records how much must be repaid.
                    if (bitLength > this.maxLength)
                    {
                        bitLength = this.maxLength;
                        overflow++;
                    }
                    lengths[children[2 * j]] = (lengths[children[2 * j + 1]] = bitLength);
                }
                else
                {
                    int bitLength = lengths[j];
                    this.bitLengthCounts[bitLength - 1]++;
                    this.CodeLengths[children[2 * j]] = (byte)lengths[j];
                }
            }
            if (overflow == 0)
            {
                return;
            }
            // Moves a leaf from the deepest nonempty length below the maximum one level deeper,
            // repeating until the overflow is repaid.
            int increaseLength = this.maxLength - 1;
            do
            {
                while (this.bitLengthCounts[--increaseLength] == 0)
                {
                }
                do
                {
                    this.bitLengthCounts[increaseLength]--;
                    this.bitLengthCounts[++increaseLength]++;
                    overflow -= 1 << this.maxLength - 1 - increaseLength;
                }
                while (overflow > 0 && increaseLength < this.maxLength - 1);
            }
            while (overflow > 0);
            this.bitLengthCounts[this.maxLength - 1] += overflow;
            this.bitLengthCounts[this.maxLength - 2] -= overflow;
            // Walks the child entries of the internal nodes in creation order, which starts with
            // the lowest-frequency merges. The longest lengths are therefore handed out first.
            int nodePointer = 2 * leafCount;
            for (int bits = this.maxLength; bits != 0; bits--)
            {
                int remaining = this.bitLengthCounts[bits - 1];
                while (remaining > 0)
                {
                    int childPointer = 2 * children[nodePointer++];
                    if (children[childPointer + 1] == -1)
                    {
                        this.CodeLengths[children[childPointer]] = (byte)bits;
                        remaining--;
                    }
                }
            }
        }
    }
}
