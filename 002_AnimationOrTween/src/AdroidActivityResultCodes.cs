/// <summary>
/// Activity result codes where OK is -1 and canceled is 0, so a zero result does not mean success.
/// </summary>
public enum AdroidActivityResultCodes {
	RESULT_OK       = -1,
	RESULT_CANCELED =  0,
	RESULT_FIRST_USER = 1
}
