using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only a container for the nested data classes; Train itself holds no fields.
/// </summary>
public class Train
{
    /// <summary>
    /// Without System.Serializable, Unity neither shows nor saves Cabin in the inspector, unlike
    /// the classes marked below.
    /// </summary>
    public class Cabin
    {
        public GameObject cabin,//панель кабины
        emergencyStop,//кнопка экотренного торможения
        beep,//кнопка гудка
        speedArrow,//стрелка значения скорости
        tahoArrow,//стрелка тахометра
        doors,//открытие/закрытие дверей
        share,//кнопка распределения пассажиров в пути
        redDoor,//дверь красного цвета
        greenDoor,//дверь зеленого цвета
        displayText,//текст значения скорости
        displayStop ,//панель остановки
        displayPlace,//панель станция и время
       displayPassed ,//панель дорожных расходов
        display,//отображения на кабине
        wiper,//дворники
        wiper1,
        wiper2,
        setPrefs;
        public Slider speedSlider;

    }

    /// <summary>
    /// Serializable lets Unity show and save these values when they are used as inspector fields.
    /// </summary>
    [System.Serializable]
    public class Engine//класс локомотива
    {
        public float slowSpeedLimit,//максимальный расход топлива при которой поезд ездит на небольших скоростях
        middleSpeedLimit,//максимальный расход топлива при которой поезд ездит на средних скоростях
        highSpeedLimit,//максимальный расход топлива при которой поезд ездит на высоких скоростях
        slowSpeed,//скорость при небольшом расходе топлива
        middleSpeed,//скорость при среднем расходе топлива
        highSpeed;//скорость при высоком расходе топлива
    }

    [System.Serializable]
    public class Stop//класс времени остановки на станции
    {
        public float slowStop,//оди балл
        middleStop,//два балла
        highStop;//три балла
    }

    [System.Serializable]
    public class Brake//класс тормоза
    {
        public float emergencyStop,//насколько засчитывается торможение
        emergencyStopCost;//сколько единиц топлива стоит торможение
    }

    [System.Serializable]
    public class Prefs//класс настроек выбранного поезда
    {
        public int wagonReserve,//количество плацкартных вагонов
        wagonCoupe,//количество купейных вагонов
        wagonSV,//количество сид вагонов
        currentEngine,//выбранный локомотив
        currentStop,//выбранный тип остановки
        currentBrake;//выбранный тип тормоза
    }

    [System.Serializable]
    public class Sprites//класс спрайтов
    {
        //спрайты замка(закрыт/открыт)
        public Sprite chooseLocked, chooseOpen;
        //спрайты кабины
        public Sprite display,
        ic_passtravel, ic_passtrain, ic_km, ic_wagons, ic_money;
        //цвет текста
        public Color textColor;
    }

    /// <summary>
    /// Pass is not serializable, so its counts are not saved by Unity with the scene.
    /// </summary>
    public class Pass
    {
        public int wagonReservePass,//количество плацантных пассажиров в пути
         wagonCoupePass,//количество купейных пассажиров в пути
         wagonSVPass;//количество сид пассажиров в пути
    }

    [System.Serializable]
    public class WagonSprite//спрайты вагонов
    {
        public Sprite wagonReserve , wagonCoupe , wagonSV;
    }

    [System.Serializable]
    public class LockedSprite
    {
        public Sprite engineLocked, engineOpen, stopLocked, stopOpen, wagonLocked, wagonOpen, brakeLocked, brakeOpen;
    }

    /// <summary>
    /// Every flag starts true, so a new instance treats each part as bought until a flag is
    /// cleared.
    /// </summary>
    public class BuyedPrefs
    {
        public bool wagonBuyed = true, engineBuyed = true, stopBuyed = true, brakeBuyed = true;
    }
}
