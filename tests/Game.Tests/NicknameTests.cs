using Xunit;

public class NicknameTests
{
    // The nickname popup sends a name to the server only when the validator accepts it.
    [Fact]
    public void NicknameValidatorAcceptsLettersDigitsAndHyphensOnly()
    {
        var validator = new NicknameValidator();
        Assert.True(validator.IsValid("Poko-123"));
        Assert.True(validator.IsValid("ポコ"));
        Assert.False(validator.IsValid("has space"));
        Assert.Equal("Invalid character detected", validator.GetErrorMessage());
        Assert.False(validator.IsValid(""));
        Assert.False(validator.IsValid("bad\uFFFE"));
        Assert.Equal("unexpected character(emoji?) detected", validator.GetErrorMessage());
    }
}
