/*
 * Gender values with Unknown as the zero default, followed by Male 1 and Female 2.
 */
using UnityEngine;

public enum GoogleGender {
	Unknown = 0, 
	Male = 1, 
	Female = 2
}
