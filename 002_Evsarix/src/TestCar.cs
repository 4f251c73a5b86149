using UnityEngine;

public class TestCar : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        //Assignment and assignment OK
        Car car1 = new Car("Red");
        Car car2 = new Car("Blue");
        Swap(car1, car2);
        Debug.Log("[b1] c1 " + car1.getColor() + " c2 " + car2.getColor());

        //Assignment and method OK
        WeirdSet(car2);
        Debug.Log("[b3] c2 blue " + car2.getColor());

        //value does not change
        int someA = 5;
        someMagic(someA);
        Debug.Log(" a " + someA );


    }

    void Swap(object c1, object c2)
    {
        object temp;

        temp = c1;
        c1 = c2;
        c2 = temp;

    }

    void WeirdSet(Car c) {
        c.setColor("Red");
        c = new Car("Green");
        c.setColor("Blue");
    }

    void someMagic(int someA)
    {
        someA = 10;
    }

}
