/*
 * Answers ProductInfo's licence questions (registered, trial, online check, offline use,
 * licence update, printing). No licence is installed and no key is made, so every answer is no.
 */
internal sealed class LicenseChecker
{
    internal bool bqs() { return false; }
    internal bool bqq() { return false; }
    internal bool bqw() { return false; }
    internal bool bqu() { return false; }
    internal bool bqy() { return false; }
    internal bool bra() { return false; }
}
