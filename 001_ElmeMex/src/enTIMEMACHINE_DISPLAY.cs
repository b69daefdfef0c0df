/// <summary>
/// Display states of the time machine screen; members take implicit values 0 to 15 in the order
/// declared, as the trailing comments show.
/// </summary>
public enum enTIMEMACHINE_DISPLAY
{
	LOADING,	// 0;

	NOISE,		// 1;
	JURASSIC,	// 2;
	JURASSIC_GO,	// 3;
	CONTEMPORARY,	// 4;
	CONTEMPORARY_GO,	// 5;

	TIME_BTN_ON,	// 6;
	TIME_BTN_OVER,	// 7;
	TIME_BTN_OFF,	// 8;

	BITE_BTN_ON,	// 9;
	BITE_BTN_OVER,	// 10;
	BITE_BTN_OFF,	// 11;
	DOG_BITE_MAKE_FRONT,	// 12;
	NORMAL_FRONT,	// 13;

	BACKGROUND,         // 14;
	POWER_BTN,          // 15;
};
