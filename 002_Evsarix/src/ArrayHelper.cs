/*
 * Static helpers for arrays: comparing them by element text, resizing while keeping the leading
 * elements, and removing an element by index using that resize.
 */
using System;

public static class ArrayHelper
{
    public static bool AreEqual(object[] A, object[] B)
    {
        if (A.Length != B.Length) {
            return false;
        }

        for (int i = 0; i < A.Length; i++) {
            if (A[i].ToString() != B[i].ToString()) {
                return false;
            }
        }
        return true;
    }

    public static Array ReDimPreserve(Array inputArray, int newSize)
    {
        Array newArray = (Array)Activator.CreateInstance(inputArray.GetType(), newSize);

        Array.Copy(inputArray, newArray, Math.Min(inputArray.Length, newArray.Length));
        return newArray;
    }

    public static Array RemoveElement(Array inputArray, int elementIndex)
    {
        // Shifts later elements left in place, then shrinks by one: [a,b,c,d] with index 1 becomes
        // [a,c,d,d] in the input array, and [a,c,d] is returned.
        for (int i = elementIndex; i < inputArray.GetUpperBound(0); i++) {
            inputArray.SetValue(inputArray.GetValue(i + 1), i);
        }
        return ReDimPreserve(inputArray, inputArray.GetUpperBound(0));
    }
}
