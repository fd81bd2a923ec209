/*
 * Console demonstrations. MyPartialClass logs a passed integer, two namespaces each declare a
 * firstclass with its own message, and Test_Int logs a product and text read from fixed 2D arrays
 * at start.
 */
using mynamespaceA;
using mynamespaceB;
using UnityEngine;

public class MyPartialClass : MonoBehaviour
{

    private int[,] intarry = new int[,] { { 1, 2 }, { 2, 4 }, { 1, 3 } };

    public void Test1(int val)
    {
        Debug.Log("---- P1 ::::" + val);
    }

    public void Test2(int val)
    {
        Debug.Log("---- P2 ::::" + val);
    }
}

namespace mynamespaceA
{
    class firstclass
    {
        public void oneclass()
        {
            Debug.Log("----1111111");
        }

    }
}

namespace mynamespaceB
{
    class firstclass
    {
        public void oneclass()
        {
            Debug.Log("----22222222222");
        }
    }
}

public class Test_Int : MonoBehaviour
{
    public int[,] intarray = new int[,] {
                { 1, 2, 3, 4},
                { 3, 4, 5, 6},
                { 5, 6, 7, 8},
                { 7, 8, 9, 10}
    };

    public string[,] strarray = new string[,] {
                { "tom", "amy", "max", "eva"},
                { "hai", "hello", "how", "you"}
    };

    // Use this for initialization
    void Start()
    {
        // Indices are row then column: [3,3] is 10 and [0,3] is 4, so this logs 40.
        Debug.Log("**** INT :::: " + intarray[3, 3] * intarray[0, 3]);
        // [1,2] is "how".
        Debug.Log("**** STR :::: " + strarray[1, 2]);
        OutputInt(intarray[3, 3], intarray[0, 3]);
        // Passes "hai" and "hello", which are logged with a space between them.
        OutputStr(strarray[1, 0], strarray[1, 1]);
    }

    public void OutputInt(int a, int b)
    {
        Debug.Log("---- Multiplication Res :::: " + (a * b));
    }

    public void OutputStr(string a, string b)
    {
        Debug.Log("---- Addition Res :::: " + a + " " + b);
    }
}
