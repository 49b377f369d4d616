/// <summary>
/// Mutable settings defaulting to a '-' delimiter, 60 characters, seven words, decamelizing and
/// lowercasing on, and escaping off.
/// </summary>
internal class SlugifyOptions
{
    public char Delimiter { get; set; } = '-';

    public bool EscapeUriCharacter { get; set; }

    public int MaxCharacters { get; set; } = 60;

    public int MaxWordCount { get; set; } = 7;

    public bool Decamelize { get; set; } = true;

    public bool LowerCase { get; set; } = true;
}
