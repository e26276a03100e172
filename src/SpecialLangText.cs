/*
 * Writes localized text into a UI Text component, chosen by the special_name key. Update calls
 * SetText every frame, so the label follows changes in PlayerPrefs or MainMenu_manager without any
 * event wiring. "SStext" and "SMtext" show sound and music on or off. "lenta_charname" and
 * "lenta_chardescr" show a row of the character tables picked by
 * MainMenu_manager.instance.id_char. "lenta_winfail" shows the win or failure word. When the
 * "Language" key is missing, English is used. A stored language other than "ENG" or "RUS", or an
 * unknown special_name, leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLangText : MonoBehaviour
{
	/// <summary>
	/// Caches the Text component that the character and win/fail branches write to. The sound and
	/// music branches look the component up again each time, but it is the same one.
	/// </summary>
	private void Awake()
	{
		this.myText = base.GetComponent<Text>();
	}

	/// <summary>
	/// Runs every frame rather than once, because nothing notifies this label when a setting or the
	/// selected character changes.
	/// </summary>
	private void Update()
	{
		this.SetText();
	}

	public void SetText()
	{
		// Sound is treated as on when the "SoundVolume" key is missing; a stored value above 0
		// means on, and 0 or less means off. The two volume checks are separate ifs, but the
		// conditions exclude each other, so only one applies.
		if (this.special_name == "SStext")
		{
			if (PlayerPrefs.HasKey("SoundVolume"))
			{
				if (PlayerPrefs.GetInt("SoundVolume") > 0)
				{
					if (PlayerPrefs.HasKey("Language"))
					{
						if (PlayerPrefs.GetString("Language") == "ENG")
						{
							base.GetComponent<Text>().text = "Sound: on";
						}
						if (PlayerPrefs.GetString("Language") == "RUS")
						{
							base.GetComponent<Text>().text = "Звук: вкл";
						}
					}
					else
					{
						base.GetComponent<Text>().text = "Sound: on";
					}
				}
				if (PlayerPrefs.GetInt("SoundVolume") <= 0)
				{
					if (PlayerPrefs.HasKey("Language"))
					{
						if (PlayerPrefs.GetString("Language") == "ENG")
						{
							base.GetComponent<Text>().text = "Sound: off";
						}
						if (PlayerPrefs.GetString("Language") == "RUS")
						{
							base.GetComponent<Text>().text = "Звук: выкл";
						}
					}
					else
					{
						base.GetComponent<Text>().text = "Sound: off";
					}
				}
			}
			else if (PlayerPrefs.HasKey("Language"))
			{
				if (PlayerPrefs.GetString("Language") == "ENG")
				{
					base.GetComponent<Text>().text = "Sound: on";
				}
				if (PlayerPrefs.GetString("Language") == "RUS")
				{
					base.GetComponent<Text>().text = "Звук: вкл";
				}
			}
			else
			{
				base.GetComponent<Text>().text = "Sound: on";
			}
		}
		// Same rules as the sound branch, using the "MusicVolume" key. A missing key shows on,
		// values above 0 show on, and values of 0 or less show off.
		if (this.special_name == "SMtext")
		{
			if (PlayerPrefs.HasKey("MusicVolume"))
			{
				if (PlayerPrefs.GetInt("MusicVolume") > 0)
				{
					if (PlayerPrefs.HasKey("Language"))
					{
						if (PlayerPrefs.GetString("Language") == "ENG")
						{
							base.GetComponent<Text>().text = "Music: on";
						}
						if (PlayerPrefs.GetString("Language") == "RUS")
						{
							base.GetComponent<Text>().text = "Музыка: вкл";
						}
					}
					else
					{
						base.GetComponent<Text>().text = "Music: on";
					}
				}
				if (PlayerPrefs.GetInt("MusicVolume") <= 0)
				{
					if (PlayerPrefs.HasKey("Language"))
					{
						if (PlayerPrefs.GetString("Language") == "ENG")
						{
							base.GetComponent<Text>().text = "Music: off";
						}
						if (PlayerPrefs.GetString("Language") == "RUS")
						{
							base.GetComponent<Text>().text = "Музыка: выкл";
						}
					}
					else
					{
						base.GetComponent<Text>().text = "Music: off";
					}
				}
			}
			else if (PlayerPrefs.HasKey("Language"))
			{
				if (PlayerPrefs.GetString("Language") == "ENG")
				{
					base.GetComponent<Text>().text = "Music: on";
				}
				if (PlayerPrefs.GetString("Language") == "RUS")
				{
					base.GetComponent<Text>().text = "Музыка: вкл";
				}
			}
			else
			{
				base.GetComponent<Text>().text = "Music: on";
			}
		}
		// Column 0 of the table row is the name. MainMenu_manager.instance must be set, and
		// id_char must lie from 0 to 51 because each table has 52 rows; any other index throws
		// IndexOutOfRangeException. For example, id_char 0 shows the first row's name.
		if (this.special_name == "lenta_charname")
		{
			if (PlayerPrefs.HasKey("Language"))
			{
				if (PlayerPrefs.GetString("Language") == "ENG")
				{
					this.myText.text = SpecialLangText.charlist_eng[MainMenu_manager.instance.id_char, 0];
				}
				if (PlayerPrefs.GetString("Language") == "RUS")
				{
					this.myText.text = SpecialLangText.charlist_rus[MainMenu_manager.instance.id_char, 0];
				}
			}
			else
			{
				this.myText.text = SpecialLangText.charlist_eng[MainMenu_manager.instance.id_char, 0];
			}
		}
		// Column 1 of the same row is the tagline, under the same index range as the name branch.
		if (this.special_name == "lenta_chardescr")
		{
			if (PlayerPrefs.HasKey("Language"))
			{
				if (PlayerPrefs.GetString("Language") == "ENG")
				{
					this.myText.text = SpecialLangText.charlist_eng[MainMenu_manager.instance.id_char, 1];
				}
				if (PlayerPrefs.GetString("Language") == "RUS")
				{
					this.myText.text = SpecialLangText.charlist_rus[MainMenu_manager.instance.id_char, 1];
				}
			}
			else
			{
				this.myText.text = SpecialLangText.charlist_eng[MainMenu_manager.instance.id_char, 1];
			}
		}
		// Reads MainMenu_manager.instance.win every frame. True gives "WIN" or "ПОБЕДА", false
		// gives "FAILURE" or "ПОРАЖЕНИЕ".
		if (this.special_name == "lenta_winfail")
		{
			if (PlayerPrefs.HasKey("Language"))
			{
				if (PlayerPrefs.GetString("Language") == "ENG")
				{
					if (MainMenu_manager.instance.win)
					{
						this.myText.text = "WIN";
					}
					if (!MainMenu_manager.instance.win)
					{
						this.myText.text = "FAILURE";
					}
				}
				if (PlayerPrefs.GetString("Language") == "RUS")
				{
					if (MainMenu_manager.instance.win)
					{
						this.myText.text = "ПОБЕДА";
					}
					if (!MainMenu_manager.instance.win)
					{
						this.myText.text = "ПОРАЖЕНИЕ";
					}
				}
			}
			else
			{
				if (MainMenu_manager.instance.win)
				{
					this.myText.text = "WIN";
				}
				if (!MainMenu_manager.instance.win)
				{
					this.myText.text = "FAILURE";
				}
			}
		}
	}

	/// <summary>
	/// Set in the inspector. It must match one of the five keys exactly, including case.
	/// </summary>
	public string special_name;

	private Text myText;

	/// <summary>
	/// Each row is a name in column 0 and a tagline in column 1. The Russian table has the same row
	/// count and order, so one id_char selects the same character in both.
	/// </summary>
	public static string[,] charlist_eng = new string[,]
	{
		{
			"Dag Greenhorn",
			"The new guy"
		},
		{
			"Bran Charston",
			"The perpetual prisoner"
		},
		{
			"Yamabushi Shinobi",
			"Simple ninja"
		},
		{
			"Theodore Voiko",
			"Undisputed"
		},
		{
			"Marco Rossi ",
			" Brutal plumber"
		},
		{
			"Dead Sean ",
			" The brain seeker"
		},
		{
			"Rudi Krucker ",
			" The future is mine"
		},
		{
			"Chang Feng ",
			" Feel the power of the mountains"
		},
		{
			"Chuck Norton ",
			" Club of cutting and whipping"
		},
		{
			"Nikki O'Mill ",
			" Snatcher a diamonds"
		},
		{
			"Onime Kuhn ",
			" Hurricane teenager"
		},
		{
			"Aaron Manson ",
			" Iron Jaws"
		},
		{
			"Wing Chun ",
			" Best kung fu dancer"
		},
		{
			"Bruce Hardy ",
			" Nothing is eternal"
		},
		{
			"Sylverster Morell ",
			" First blood"
		},
		{
			"Lin Kui ",
			" Ice ninja"
		},
		{
			"Billy the Eagle ",
			" Loves everything oval"
		},
		{
			"Mark Skyraider ",
			" Use my force"
		},
		{
			"Max Blackstone ",
			" Experienced warrior"
		},
		{
			"Ray Wang ",
			" Gatherings and rage"
		},
		{
			"Wuyson Jhirhees ",
			" The cruel murderer"
		},
		{
			"Randy Inker ",
			" The green face"
		},
		{
			"Greek Leo ",
			" This is BOOOOX!!!"
		},
		{
			"Nikolay Uglov ",
			" The terrorists win"
		},
		{
			"Fry Torment ",
			" Brought up by leopards"
		},
		{
			"Prince Adam ",
			" The power of red gloves!"
		},
		{
			"Eric Endo ",
			" The explosive fighter"
		},
		{
			"Gregor O'Connor ",
			" Rules are not for him"
		},
		{
			"Kendzo Chisashi ",
			" Scourge of the desert"
		},
		{
			"Mr. Barakus ",
			" Best Bouncer of America"
		},
		{
			"Bay Hai ",
			" Pandaria for pandarins!"
		},
		{
			"Boris the Bear ",
			" Where is my vodka?"
		},
		{
			"Gena the Father ",
			" Do not distract me from the TV!"
		},
		{
			"Evand Catfield ",
			" Take your paws off my ears!"
		},
		{
			"Douglas The Worm ",
			" Greetings from 1994"
		},
		{
			"Strong Anon ",
			" Barbarian in fur panties"
		},
		{
			"Rocky Viper ",
			" Tanks are not a hindrance"
		},
		{
			"Stanley Power ",
			" The rich brass knight"
		},
		{
			"Fibion Mertens ",
			" Who ate my cupcakes?"
		},
		{
			"The Nameless ",
			" Victor's successful experiment"
		},
		{
			"Roy Lambert ",
			" The young god of thunder"
		},
		{
			"Gulo Lazquez ",
			" The beast inside"
		},
		{
			"Jack Blackbald ",
			" Agent 0042"
		},
		{
			"Piter Montero ",
			" The horror in the night"
		},
		{
			"Dr Monster ",
			" Shrek on steroids"
		},
		{
			"Fred Bayne ",
			" Keeper of the night city"
		},
		{
			"Bloody Ed ",
			" Floats in death"
		},
		{
			"Iron Boxer ",
			" Threat to criminals"
		},
		{
			"Ringminator 3000 ",
			" Give me your gloves"
		},
		{
			"Swordsman from Poland ",
			" Move Roach!"
		},
		{
			"Iron Lady",
			"First of the ladies"
		},
		{
			"Velvet Glove",
			"Soft touch hard punch"
		}
	};

	public static string[,] charlist_rus = new string[,]
	{
		{
			"Даг Гринхорн ",
			" Новичок"
		},
		{
			"Бран Чарстон ",
			" Вечный заключённый"
		},
		{
			"Ямабуси Шиноби ",
			" Очередной ниндзя"
		},
		{
			"Теодор Войко ",
			" Неоспоримый"
		},
		{
			"Марко Росси ",
			" Брутальный сантехник"
		},
		{
			"Мертвый Шон ",
			" Искатель мозгов"
		},
		{
			"Руди Крюкер ",
			" Будущее за мной"
		},
		{
			"Чанг Фэн ",
			" Почувствуй силу гор"
		},
		{
			"Чак Нортон ",
			" Клуб кройки и битья"
		},
		{
			"Никки О'Милл ",
			" Похититель алмазов"
		},
		{
			"Ониме Кун ",
			" Подросток ураган"
		},
		{
			"Аарон Мэнсон ",
			" Железные челюсти"
		},
		{
			"Вин Чун ",
			" Лучший кунг фу танцор"
		},
		{
			"Брюс Харди ",
			" Ничто не вечно"
		},
		{
			"Сильвестр Морелл ",
			" Первая кровь"
		},
		{
			"Лин Куэй ",
			" Ледяной ниндзя"
		},
		{
			"Орёл Билли ",
			" Любит всё овальное"
		},
		{
			"Марк Скайрайдер ",
			" Используй мою силу"
		},
		{
			"Макс Блэкстоун ",
			" Опытный вояка"
		},
		{
			"Рэй Ванг ",
			" Посиделки и ярость"
		},
		{
			"Вуйсон Джерхиз ",
			" Лютый душегуб"
		},
		{
			"Рэнди Инкер ",
			" Зелёное лицо"
		},
		{
			"Греческий Лев ",
			" Это БООООКС!!!"
		},
		{
			"Николай Углов ",
			" The terrorists win"
		},
		{
			"Фрай Тормент ",
			" Воспитан леопардами"
		},
		{
			"Принц Адам ",
			" Властью красных перчаток!"
		},
		{
			"Эрик Эндо ",
			" Взрывной боец"
		},
		{
			"Грегор О'Коннор ",
			" Правила не для него"
		},
		{
			"Кендзо Чисаши ",
			" Бич пустыни"
		},
		{
			"Мистер Баракус ",
			" Лучший вышибала Америки"
		},
		{
			"Бэй Хэй ",
			" Пандария для пандаренов!"
		},
		{
			"Медведь Борис ",
			" Где моя водка?"
		},
		{
			"Батя Гена ",
			" Не загораживай ему Телек!"
		},
		{
			"Эванд Кэтфилд ",
			" Убери свои лапки от моих ушек!"
		},
		{
			"Дуглас Червь ",
			" Привет из 1994"
		},
		{
			"Стронг Анон ",
			" Варвар в меховых трусах"
		},
		{
			"Скальный Змей ",
			" Танки не помеха"
		},
		{
			"Стэнли Пауэр ",
			" Богатенький бронзовый рыцарь"
		},
		{
			"Фибион Мёртенс ",
			" Кто съел мои кексы?"
		},
		{
			"Безымянный ",
			" Удачный эксперимент Виктора"
		},
		{
			"Рой Ламберт ",
			" Молодой бог грома"
		},
		{
			"Гуло Ласкес ",
			" Зверь внутри"
		},
		{
			"Джэк Блэкбалд ",
			" Агент 0042"
		},
		{
			"Питер Монтеро ",
			" Ужас в ночи"
		},
		{
			"Доктор Монстр ",
			" Шрек на стероидах"
		},
		{
			"Фрэд Бэйн ",
			" Хранитель ночного города"
		},
		{
			"Кровавый Эдди ",
			" Плавает в смерти"
		},
		{
			"Железный Боксер ",
			" Гроза преступности"
		},
		{
			"Рингминатор 3000 ",
			" Отдай мне свои перчатки"
		},
		{
			"Мечник из Польши ",
			" Шевелись Плотва!"
		},
		{
			"Железная леди",
			"Первая из леди"
		},
		{
			"Бархатная перчатка",
			"Мягкое касание тяжелый удар"
		}
	};
}
