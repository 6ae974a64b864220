#ifndef MAIN_H
#define MAIN_H

#ifndef F_CPU
#define F_CPU <?$cpu:speed?>UL
#endif
<? if (B("debug")) { ?>
#define DEBUG 1
<? } ?>

#endif
