/*
 * Holds schema text for a package record with type, session and ud fields.
 */
using UnityEngine;

public class S2C {
    public static string s2c = @"
        .package {
	        type 0 : integer
	        session 1 : integer
	        ud 2 : string
        }";
}
