// Stand-in for KTError of the KTPlay SDK: the error a callback carries.
public class KTError {
	public int code;
	public string description;

	public KTError(int code, string description) {
		this.code = code;
		this.description = description;
	}

	public override string ToString() {
		return "KTError " + code + ": " + description;
	}
}
