// The two player characters; the values index two-slot arrays
public enum WhichCharacter
{
    Snow,
    Sand
}
