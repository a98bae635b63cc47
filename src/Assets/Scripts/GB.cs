using UnityEngine;
using System.Collections.Generic;

//Класс с глобальной переменнми
static class GB
{
	//раж сплайн
	public static RageSpline Rage;

	// Количество вершин по порядку для сохранения
	public static int Order;

	// Особое количество для свич и уровень ивента
	public static int OrderSpecial;

	// Какой триггер выбран
	public static int TriggerNumber;

	// Название нивового файла
	public static string LevelName;
	// Название уровня, на который надо перейти
	public static string Perehod;

	// Размер сетки для инстументов
	public static float Grid;
	// Сетка вкл или выкл
	public static bool Grid_on;
	// Глубина слоя для объектов
	public static float Depth;

	// Сбросить параметры при старте
	public static bool Restart;

	// Карта уровней 4 = бочки, 3 = воздух, 2 = бочки и воздух, 1 = один игрок, 0 = два игрока
	public static int PLAYER;

	// Поза мотоциклиста
	public static int POSE;

	// Сохранение чекпоинта
	public static Vector3 savCheckpoint;
	// Сохранение таймера
	public static float sav_timer;

	// сохранение камеры
	public static Vector3 savCam;

	// Скопированные объекты в уровнях
	public static GameObject copy;

	// Повреждения зоны газа. 1 = синий, 2 = красный
	public static int Gaz;
	// Случае изменения положения тела
	public static bool Control;
	// Расстаяние притяжения корпуса к мотоциклу
	public static float distance_tors;

	// Маркеры точек
	public static List<GameObject> pointMarker = new List<GameObject>();
	// Список вершин
	public static List<Vector2> vert = new List<Vector2>();

	// Список выделенных точек
	public static List<int> selectedControlPoints = new List<int>();

	// Скоько осталось очков здоровья
	public static int life = 3;

	// Размер текста в комиксах
	public static float Light = 1f;
	// Инструмент для уровней
	public static string tool = "select";
	public static float CameraZoom = -20f;
	// Выбранное движение в обучении
	public static int selmov;

	// Номер кадра в случае фотографии
	public static int frame;

	// Открыть консоль
	public static int consol;

	// Всплывающая подсказка (например, что открыто от сделанного уровня)
	public static string keyboard_tip;

	// Меню уровней
	public static string LevelMenu;

	// Остальные переменные только для онлайн редактора
	public static string Login;
	public static string LevUser;
	public static string password;
	public static string LevelData;
	public static byte[] LoadLevel;

	// Текстура реклама
	public static int ads;

	// Смерть игрока
	public static bool dead;
	
	// Направление камеры от игрока
	public static bool CameraFollowOff;

	// Сетка для триггера разлома
	public static bool b_col_on;

	// Таймер рестарта
	public static bool start_on;

	// Таймер мини-карты
	public static float minimap;
	//страница меню
	public static int st1 = 1, st2 = 2, st3 = 6;

	// Сохранение одноигрового режима
	public static int sav_openlev = 0;

	// Выключение коллайдера игрока
	public static int player_col=0;

	// Поиск группы по объекту
	public static int rot_gr=0;

	// Дата начала для достижений в игре
	public static int DR2Free=0;

	// Пропуск заставки при нажатии любой кнопки
	public static bool no_music;

	// Выбор громкости для звука, музыки и крови
	public static int sound_off;
	public static int music_off;
	public static int blood_off;

	// Деньги в игре
	public static int money;
	// Деньги которые всегда есть
	public static int money_all;

	// Разрешение экрана (на нём тестились укравления)
	public static int res;
	// Тоже самое только какая ширину и высота (1366x768 поддерживается для кнопок рестарта, паузы, переключения игрока и отмены действия)
	public static int res_w;
	public static int res_h;

	// Если было нажато меню паузы, то не сбрасывай эту переменную
	public static bool pause_start;
	// Это уже фиксированный старт уровня
	public static bool game_start;
	// Таймер уровня
	public static float mission_time;
	// Таймер рекордный
	public static float best_time;
	// Скорость таймера в секунду
	public static int speed_time;

	// Размер линий в триггере
	public static float line_scale;

	//Индекс для фоновой музыки
	public static int index_m;
	// Фоновая музыка
	public static AudioSource[] music;
	// Выбор меню в истории
	public static int select_story_menu;
	//Показать заставку истории
	public static bool start_zast;
	//Спрятать меню для съёмки скринов
	public static bool HideMenu = false;
	//Кого выбрал игрок
	public static Vector2 pos_sel;

	// Смещение для сдвига
	public static int level_sdv_mov;
	// Смещения для текста
	public static float levs_pos;
}
