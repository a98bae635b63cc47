using UnityEngine;
using System.Collections.Generic;

// Свойства объектов в сохранении (почти все на наличие, чтобы уменьшить вес файла)
[System.Serializable]
public class objects_prop
{
	public RageSplinePoint[] v; // Сплайн вершин объекта
	public Vector3 p; // Расположение объекта
	public float r; // Угол поворота объекта

	public Vector2 s; // Масштаб объекта
	public Vector4 c; // Свойства цвета

	public string t; // Тег объекта

	public float m; // Размер объекта
	public int f; // Фиксация касания
	public int b; // Взаимодействие часть уровня или нет
	public int o; // Ограниечние касания паттернов
	public int l; // слой объекта
	public int i; // Положение внутри объекта
	public int g; // Группа объекта
	public int z; // Слой изображения
	public int hi; // Отражение по горизонтали
	public int st; // Объект остановки
	public int k; // Опция стекла
	public float w; // Урон
	public int h; // спрятать объект при старте
	public int li; // добавить свет
	public int n; // для ссылок
	public int gr; // связка с группой
}
// Свойства свечения в сохранении (почти все на наличие, чтобы уменьшить вес файла)
[System.Serializable]
public class lights_prop
{
	public Vector3 p; // Позиция свечения
	public float r; // Размер свечения
	public Vector4 c; // Свойства цвета

	public int w; // Ширина 3 или 9
	public int h; // Высота 5 или 9
	public int t; // Тип свечения. 0 = объект. 1 = без объекта
	public float i; // Яркость свечения
	public int z; // Слой объекта
	public int n; // Для ссылок
	public int gr; // Связка с группой
}
// Свойства текста в сохранении (почти все на наличие, чтобы уменьшить вес файла)
[System.Serializable]
public class text_prop
{
	public Vector3 p; // Позиция текста
	public float r; // Ширина блока для текста
	public Vector4 c; // Свойства цвета
	public string t; // Содержимое текста

	public int z; // Слой объекта
	public int n; // Для ссылок
	public int l; // Размер шрифта (количество пикселов)
	public int i; // Выделение курсивом или нет
	public int a; // Положение слева, по центру, справа
	public int s; // Стиль шрифта (8 видов)
	public int gr; // Связка с группой
	public int b; // Если блок, то проверяет автоматом
}
// Объекты в сохранении переключения
[System.Serializable]
public class objects_trigger
{
	public float r = -51f; // Положение по горизонтали
	public float x = -51f; // Положение вершины по горизонтали
	public float y = -51f; // Положение вершины по вертикали
	public float m; // Размер объекта

	public int d; // Сменить вершину
	public int o; // Спрятать (появить) объект
}
// Камера в сохранении переключения
[System.Serializable]
public class camera_trigger
{
	public Vector3 v; // Позиция фиксированная
	public int f; // Едет ли она к объекту?
	public int g; // Фиксированная прокрутка
	public int i; // Тип фиксации: вернуть назад, по горизонтали и вертикали, только одна
	public int e; // Двигать спину
}
// Погода в сохранении переключения
[System.Serializable]
public class weather_trigger
{
	public float t; // Высота дождя или снега
	public int s; // Дождь или снег: 0 выкл, 1 дождь, 2 снег
	public int r; // Молния
	public int l; // Цвет освещения. Оригинал, В зоне, и цветной
}
// Действия с персонажем в сохранении переключения
[System.Serializable]
public class fix_trigger
{
	public int t; // Рестарт врагов или восстановление здоровья
	public int c; // Рестарт уровня и используется ли колидер
}
// Миссия в сохранении переключения
[System.Serializable]
public class mission_trigger
{
	public int n; // Номер миссии
}
// Звук в сохранении переключения
[System.Serializable]
public class sound_trigger
{
	public float v; // Громкость
	public float d; // Скорость
	public int c; // Клип звука
	public int s; // Остановка
	public int l; // Повтор
}
[System.Serializable]
public class checkpoint_trigger
{
	public int n; // Выбор чекпоинта
}
// Свойства переключателей в сохранении (почти все на наличие и -, чтобы уменьшить вес файла)
[System.Serializable]
public class switch_prop
{
	public Vector3 p; // Позиция переключателя
	public float r; // Размер
	public float s; // Размер по ширине (в триггере)
	public Vector4 c; // Свойства цвета
	public List<objects_trigger> o = new List<objects_trigger>(); // Объекты
	public List<camera_trigger> m = new List<camera_trigger>(); // Камера
	public List<mission_trigger> mi = new List<mission_trigger>(); // Миссия
	public List<sound_trigger> so = new List<sound_trigger>(); // Звуки
	public List<checkpoint_trigger> ch = new List<checkpoint_trigger>(); // Чекпоинты
	public List<weather_trigger> w = new List<weather_trigger>(); // Погода
	public List<fix_trigger> f = new List<fix_trigger>(); // Здоровье, рестарт и логика

	public int o1; // Зациклить первый раз
	public int o2; // Зациклить второй и следующие разы
	public int z; // Слой объекта
	public int i; // Описание
	public int a; // Тип срабатывания: прикосновение, удар и нажатие
	public int n; // Для ссылок
	public int gr; // Связка с группой
	public float d; // Задержка срабатывания
	public int on; // показать(1) или спрятать(2) триггер объект в сохранении(уровне)
}
// Свойства миссии в сохранении (почти все на наличие и -, чтобы уменьшить вес файла)
[System.Serializable]
public class m_prop
{

}
[System.Serializable]
public class mission
{
	public int m; // Тип миссии
	public float v; // Время
	public int n; // Цель
	public string t; // Подробности
	public int c; // Монетка
}
// Группа сгруппированных объектов
[System.Serializable]
public class groupClass
{
	public List<int> g = new List<int>();
}
// Сохраняемый класс
[System.Serializable]
public class SaveClass
{
	public List<objects_prop> obj = new List<objects_prop>();
	public List<lights_prop> lig = new List<lights_prop>();
	public List<text_prop> tex = new List<text_prop>();
	public List<switch_prop> sw = new List<switch_prop>();
	public List<mission> m = new List<mission>(); // Свойства миссии

	public Vector3 cam_pos; // Позиция камеры
	public float cam_scal; // Масштаб камеры
	public Vector2 player; // Позиция игрока
	public Vector2 bike; // Позиция мотоцикла
	public int p_sel; // Выбранный мотоциклист
	public int p_pos; //логическое смещение
	public float p_rot; //логическое смещение
	public Vector2 fin; // Позиция финиша
	public Vector4 col; // Цвета освещения: вне зоны и в зоне
	public Vector3 b_col; // Чекпоинты на карте
	public bool b_col_on; // вкл выкл отображение чекпоинтов
	public bool start_on; // Таймер запуска
	public bool no_music; // Таймер для заставки истории
	public float grid; // Сетка для рисования уровня
	public string light; // Фоновая музыка и сейчас не используется
}
