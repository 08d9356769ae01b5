/*
 * Accepts a nickname only when the base string checks pass and every character is a Unicode
 * letter, a digit or a hyphen; otherwise it records an error message.
 */
using System.Text.RegularExpressions;

public class NicknameValidator : StringValidator
{
    public override bool IsValid(string nickname)
    {
        bool isValid = base.IsValid(nickname);
        if (!isValid)
            return false;
        Regex regex = new Regex(@"^[\p{L}\d-]{1,}$");

        if (regex.IsMatch(nickname))
            return true;
        
        _errorMsg = "Invalid character detected";
        return false;
    }
}
