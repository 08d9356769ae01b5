/**
 * サーバー上に登録したくない文字列をチェックするバリデータ。
 */
public class StringValidator
{
    protected string _errorMsg;


    public StringValidator()
    {
    }

    /** 文字列が有効かどうかを判定する */
    public virtual bool IsValid(string str)
    {
        // Reset first so that a passing check reports "NoError" instead of an earlier failure
        // message.
        _errorMsg = "NoError";

        char[] charArray = str.ToCharArray();
        foreach(char c in charArray)
        {
            // Rejects U+FFFE, U+FFFF and any surrogate half; surrogate pairs encode characters
            // beyond the Basic Multilingual Plane, including most emoji.
            if(c > '\uFFFD' || char.IsSurrogate(c))
            {
                _errorMsg = "unexpected character(emoji?) detected";
                return false;
            }
        }
        return true;
    }

    /** エラー文字列を取得する */
    public string GetErrorMessage()
    {
        return _errorMsg;
    }
}
